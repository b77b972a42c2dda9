/*
 * Stand-in for Windows' user32.dll on this Linux machine: just the functions that
 * SetupLibrary.WindowHelper calls, working on the X display named by $DISPLAY (Xvfb here).
 * Top-level windows are the root window's children, a window's process comes from the
 * X-Resource extension, its text is its X name, and WM_CLOSE is sent as WM_DELETE_WINDOW.
 * Built as libuser32.so; Mono loads it for "user32.dll" from LD_LIBRARY_PATH.
 */
#include <X11/Xlib.h>
#include <X11/Xatom.h>
#include <X11/extensions/XRes.h>
#include <errno.h>
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>

#define WM_CLOSE 0x0010

typedef int (*EnumWindowsProc)(void *hWnd, void *lParam);

static Display *display;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static int x_error;

/* A window may vanish between two calls; its errors are kept, not left to end the process. */
static int keep_error(Display *d, XErrorEvent *e)
{
    (void)d;
    x_error = e->error_code;
    return 0;
}

static Display *open_display(void)
{
    if (display == NULL) {
        XSetErrorHandler(keep_error);
        display = XOpenDisplay(NULL);
    }
    return display;
}

int EnumWindows(EnumWindowsProc callback, void *lParam)
{
    Window root, parent, *children = NULL;
    unsigned int count = 0;

    pthread_mutex_lock(&lock);
    Display *d = open_display();
    int ok = d != NULL && XQueryTree(d, DefaultRootWindow(d), &root, &parent, &children, &count);
    pthread_mutex_unlock(&lock);
    if (!ok)
        return 0;

    for (unsigned int i = 0; i < count; i++)
        if (!callback((void *)(uintptr_t)children[i], lParam))
            break;
    XFree(children);
    return 1;
}

uint32_t GetWindowThreadProcessId(void *hWnd, uint32_t *processId)
{
    XResClientIdSpec spec = { (XID)(uintptr_t)hWnd, XRES_CLIENT_ID_PID_MASK };
    XResClientIdValue *values = NULL;
    long count = 0;
    pid_t pid = -1;

    pthread_mutex_lock(&lock);
    Display *d = open_display();
    if (d != NULL && XResQueryClientIds(d, 1, &spec, &count, &values) == Success) {
        for (long i = 0; i < count && pid == -1; i++)
            pid = XResGetClientPid(&values[i]);
        XResClientIdsDestroy(count, values);
    }
    pthread_mutex_unlock(&lock);

    if (processId != NULL)
        *processId = pid == -1 ? 0 : (uint32_t)pid;
    return pid == -1 ? 0 : (uint32_t)pid;
}

/* Copies the name as UTF-16, at most maxCount - 1 characters, and returns their number. */
int GetWindowTextW(void *hWnd, uint16_t *text, int maxCount)
{
    char *name = NULL;
    int length = 0;

    if (text == NULL || maxCount <= 0)
        return 0;

    pthread_mutex_lock(&lock);
    Display *d = open_display();
    if (d != NULL && XFetchName(d, (Window)(uintptr_t)hWnd, &name) && name != NULL) {
        for (; name[length] != '\0' && length < maxCount - 1; length++)
            text[length] = (unsigned char)name[length];
        XFree(name);
    }
    pthread_mutex_unlock(&lock);

    text[length] = 0;
    return length;
}

/* Only WM_CLOSE is known; it returns at once, as the X server queues the message. */
void *SendMessageTimeoutW(void *hWnd, unsigned int msg, void *wParam, void *lParam,
                          unsigned int flags, unsigned int timeout, void **result)
{
    (void)wParam;
    (void)lParam;
    (void)flags;
    (void)timeout;

    if (msg != WM_CLOSE) {
        errno = EINVAL;
        return NULL;
    }

    pthread_mutex_lock(&lock);
    Display *d = open_display();
    int ok = 0;
    if (d != NULL) {
        XEvent event = { 0 };
        event.xclient.type = ClientMessage;
        event.xclient.window = (Window)(uintptr_t)hWnd;
        event.xclient.message_type = XInternAtom(d, "WM_PROTOCOLS", False);
        event.xclient.format = 32;
        event.xclient.data.l[0] = (long)XInternAtom(d, "WM_DELETE_WINDOW", False);
        event.xclient.data.l[1] = CurrentTime;
        x_error = 0;
        ok = XSendEvent(d, event.xclient.window, False, NoEventMask, &event) != 0;
        XSync(d, False);
        ok = ok && x_error == 0;
    }
    pthread_mutex_unlock(&lock);

    if (!ok) {
        errno = ENXIO;
        return NULL;
    }
    if (result != NULL)
        *result = NULL;
    return (void *)1;
}
