/*
 * Marks a parser class with the file version it reads, and defines the exceptions raised for an
 * unsupported version and for an unknown element tag.
 */
using System;

namespace Ais7ImportExportCore.FileContents
{
    [AttributeUsage(AttributeTargets.Class)]
    class VersionSupportedAttribute : Attribute
    {
        public int FileVersion { get; set; }
    }

    class UnsupportedFileVersionException : Exception
    {}

    class UnknownElementException : Exception
    {
        public UnknownElementException(string message) : base(message) {}
    }
}
