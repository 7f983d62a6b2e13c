using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;

using CALVITRO.FIC.Lib.Basic.ArrayOps;

namespace CALVITRO.FIC.Lib.Basic.Classes
{
    /// <summary>
    /// Base class for one compression method. Subclasses supply the two conversions and the
    /// settings type. The public wrappers set settings and statistics around those conversions.
    /// </summary>
    public abstract class Implementation
    {
        /// <summary>
        /// A subscriber sets cancel to true to request that the running conversion stop.
        /// </summary>
        public delegate void ProgressDelegate(string info, int indentLevel, out bool cancel);

        public abstract string Author { get; }
        public abstract string Name { get; }
        public abstract string Description { get; }
        protected abstract byte[] GetComponentsFromImage(Image image, bool calculateStatistics, out ForwardStatistics stats);
        protected abstract Image GetImageFromComponents(byte[] components, bool calculateStatistics, out InverseStatistics stats);
        public abstract Settings GetEmptySettings();

        private Boolean _IsCanceled = false;
        protected Boolean IsCanceled
        {
            get { return _IsCanceled; }
            private set { _IsCanceled = value; }
        }
        protected enum eIndentLevel
        { None, Info, Details, Debug, Level1 = Info, Constant = Info, Component = Info, Inner = Details, Child = Details }

        protected void OnProgress(String info, eIndentLevel indentLevel) { OnProgress(info, (int)indentLevel); }
        /// <summary>
        /// The handler writes straight into _IsCanceled. With no subscriber the flag keeps its last
        /// value.
        /// </summary>
        protected void OnProgress(String info, int indentLevel)
        {
            if (Progress != null)
                Progress(info, indentLevel, out _IsCanceled);
        }
        protected void OnProgress(String info) { OnProgress(info, 0); }

        public event ProgressDelegate Progress;
        public String Version
        {
            get
            {
                Assembly assembly = this.GetType().Assembly;
                AssemblyName name = assembly.GetName();
                // Gives four dot-separated parts from the assembly of the concrete subclass, not
                // of this base class.
                String ret = String.Format("{0}.{1}.{2}.{3}",
                                name.Version.Major, name.Version.Minor, name.Version.Build, name.Version.Revision);
                return ret;
            }
        }

        /// <summary>
        /// Holds settings only for the length of one conversion. It is null between calls.
        /// </summary>
        protected Settings _Settings = null;


        public Byte[] ImageToComponents(Image image, Settings settings, out ForwardStatistics stats)
        {
            // Types must match exactly, so a subclass of the expected settings type is rejected
            // too.
            if (GetEmptySettings().GetType() == settings.GetType())
                this._Settings = settings;
            else throw new Exception("Settings type passed to transformation is not correct.");
            DateTime startTime = DateTime.Now;
            Byte[] ret = GetComponentsFromImage(image, true, out stats);
            DateTime finishTime = DateTime.Now;
            stats.StartTime = startTime;
            stats.FinishTime = finishTime;
            // The ratio of CompressedLength to OriginLength gives the compression. OriginLength
            // assumes 3 bytes per pixel, so a 100x50 image counts as 15000 bytes.
            stats.CompressedLength = ret.Length;
            stats.OriginLength = image.Width * image.Height * 3; //len in bytes
            // Cleared so that no later call sees these settings.
            this._Settings = null;
            return ret;
        }
        public Byte[] ImageToComponents(Image image, Settings settings)
        {
            ForwardStatistics stats = null;
            if (GetEmptySettings().GetType() == settings.GetType())
                this._Settings = settings;
            else throw new Exception("Settings type passed to transformation is not correct.");
            Byte[] ret = GetComponentsFromImage(image, false, out stats);
            this._Settings = null;
            return ret;
        }

        /// <summary>
        /// This overload does not set _Settings. The subclass is expected to rebuild settings from
        /// the array, for example with PopSettingsFromArray.
        /// </summary>
        public Image ComponentsToImage(Byte[] components)
        {
            InverseStatistics stats = null;
            Image ret = GetImageFromComponents(components, false, out stats);
            return ret;
        }
        public Image ComponentsToImage(Byte[] components, out InverseStatistics stats)
        {
            DateTime startTime = DateTime.Now;
            Image ret = GetImageFromComponents(components, true, out stats);
            DateTime finishTime = DateTime.Now;
            stats.StartTime = startTime;
            stats.FinishTime = finishTime;
            return ret;
        }
        public virtual QualityStatistics GetQualityStatistic(Image sourceImage, Image restoredImage)
        {
            return new QualityStatistics(this.Name, sourceImage, restoredImage);
        }

        /// <summary>
        /// Appends 4 bytes at the beginning of the array - width and height of the image.
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="array"></param>
        protected void PushImageSizeToArray(Int32 width, Int32 height, ref Byte[] array)
        {
            // Width and height must each fit in 2 bytes. Each push inserts at index 0, so values
            // pushed later sit in front. Pop them in the reverse order of pushing.
            List<Byte> buff = new List<byte>();
            // 2 bytes = width
            buff.AddRange(ArrConverter.IntTo2ByteList(width));
            // 2 bytes = height
            buff.AddRange(ArrConverter.IntTo2ByteList(height));
            
            ArrOperator.InsertToArray(buff.ToArray(), ref array, 0);
        }

        /// <summary>
        /// Reads 4 bytes from the beginning of the array, removes them from the array,
        /// and as return values returns 2-dimentional size of the image encoded in this 4 bytes.
        /// </summary>
        /// <param name="ret"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        protected void PopImageSizeFromArray(ref Byte[] ret, ref Int32 width, ref Int32 height)
        {
            // Expects the layout written by PushImageSizeToArray: width first, then height. The
            // array must hold at least 4 bytes.
            Int32 index = 0;
            // 2 bytes = width
            width = ArrConverter.IntFrom2ByteArray(ret, index);
            index += 2;
            // 2 bytes = height
            height = ArrConverter.IntFrom2ByteArray(ret, index);
            index += 2;
            // The 4 header bytes are removed, so the next read starts at index 0 again.
            ArrOperator.RemoveFromArray(ref ret, 0, index);
        }

        /// <summary>
        /// Appends information about settings at the beginning of the array.
        /// Inserted data = (2 bytes of the settings lenght) + (settings info bytes).
        /// </summary>
        /// <param name="array"></param>
        protected void PushSettingsToArray(ref Byte[] array)
        {
            List<Byte> buff = new List<byte>();
            {
                // Needs _Settings to be set, so call this only inside ImageToComponents.
                buff = _Settings.Store();
                // 2 bytes = size of settings data
                buff.InsertRange(0, ArrConverter.IntTo2ByteList(buff.Count).ToArray());
            }

            ArrOperator.InsertToArray(buff.ToArray(), ref array, 0);
        }

        /// <summary>
        /// Restores settings for the current transformation from the beginning of the 'ret' array
        /// (2 bytes of the settings length followed by the settings data)
        /// and removes that data from the 'ret' array.
        /// </summary>
        /// <param name="ret"></param>
        protected void PopSettingsFromArray(ref Byte[] ret)
        {
            Int32 settingsSize;
            Int32 index = 0;
            // 2 bytes = size of settings data
            settingsSize = ArrConverter.IntFrom2ByteArray(ret, index);
            index += 2;
            Byte[] setArray;
            // Removes the prefix and the data together, settingsSize + 2 bytes. setArray keeps the
            // prefix.
            ArrOperator.RemoveFromArray(ref ret, 0, settingsSize + 2, out setArray);
            {
                _Settings = GetEmptySettings();
                // index is 2 at this point, so Restore starts reading just past the length prefix
                // inside setArray.
                _Settings.Restore(setArray, ref index);
            }
        }


        private static Byte[] ByteArrayToFT(Byte[] source, Int32 pointsPerBase)
        {
            Byte[] ret = DLLProvider.DirectFuzzyTransformation(source, pointsPerBase);
            return ret;
        }
        private static Byte[] IFTToByteArray(Byte[] components, Int32 pointsPerBase, Int32 fromValue, Int32 toValue)
        {
            Byte[] ret = DLLProvider.InverseFuzzyTransformation(components, pointsPerBase, fromValue, toValue);
            return ret;
        }
    }
}
