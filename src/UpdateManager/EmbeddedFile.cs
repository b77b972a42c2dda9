namespace UpdateManager
{
    using System;

    /// <summary>
    /// A file of the install layout, the packages it belongs to and the argument it is run with.
    /// </summary>
    class EmbeddedFile
    {
        internal EmbeddedFile(String name, EmbeddedType[] types) : this(name, null, types)
        {
        }

        internal EmbeddedFile(String name, String argument, EmbeddedType[] types)
        {
            Name = name;
            Argument = argument;
            Types = types;
        }

        internal String Name { get; }
        internal String Argument { get; }
        internal EmbeddedType[] Types { get; }
    }
}
