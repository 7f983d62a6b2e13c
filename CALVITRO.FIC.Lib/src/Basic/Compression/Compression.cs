using System;
using System.IO.IsolatedStorage;
using System.Reflection;
using System.Security.Policy;
using System.IO;

namespace CALVITRO.FIC.Lib.Basic.Compression
{
    /// <summary>
    /// High level compression
    /// </summary>
    public abstract class Compression
    {
        /// <summary>
        /// Get author of methond
        /// </summary>
        public abstract string Author { get; }
        /// <summary>
        /// Get name of compression method
        /// </summary>
        public abstract string Name { get; }
        /// <summary>
        /// Get description of compression
        /// </summary>
        public abstract string Description { get; }
        /// <summary>
        /// Get descriptive version of method
        /// </summary>
        public string Version
        {
            get
            {
                // The version comes from the assembly that defines the concrete subclass, not from
                // this base class, so each method in its own assembly reports its own version.
                Assembly assembly = this.GetType().Assembly;
                AssemblyName assemblyName = assembly.GetName();
                string version = String.Format("{0}.{1}.{2}.{3}", assemblyName.Version.Major, assemblyName.Version.Minor, assemblyName.Version.Build, assemblyName.Version.Revision);
                return version;
            }            
        }
        /// <summary>
        /// Compress source char data array to target stream
        /// </summary>
        /// <param name="sourceData">byte array with source data</param>
        /// <param name="sourceDataLength">number of bytes from source data to compress</param>
        /// <param name="targetStream">stream where compressed data are written</param>
        public abstract void Compress(byte[] sourceData, long sourceDataLength, Stream targetStream);
        /// <summary>
        /// Decompress data from stream
        /// </summary>
        /// <param name="sourceStream">source stream with compressed data</param>
        /// <param name="targetData">decompressed source data</param>
        /// <param name="targetDataLength">number of decompressed bytes</param>
        public abstract void Decompress(Stream sourceStream, ref byte[] targetData, ref long targetDataLength);       
    }
}
