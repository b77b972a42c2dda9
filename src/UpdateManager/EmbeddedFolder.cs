namespace UpdateManager
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A folder of the install layout; only top-level folders carry a Path.
    /// </summary>
    class EmbeddedFolder
    {
        internal EmbeddedFolder(String name)
        {
            Name = name;
        }

        internal String Name { get; }
        internal String Path { get; set; }
        internal List<EmbeddedFolder> Folders { get; set; } = new List<EmbeddedFolder>();
        internal List<EmbeddedFile> Files { get; set; } = new List<EmbeddedFile>();
    }
}
