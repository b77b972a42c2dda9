/*
 * Launcher parameters, tied to one fixed embedded type value.
 */
namespace UpdateManager
{
    class Parameters : BaseParameters
    {
        internal static readonly EmbeddedType embeddedType = EmbeddedType.BRIVERIA;
    }
}
