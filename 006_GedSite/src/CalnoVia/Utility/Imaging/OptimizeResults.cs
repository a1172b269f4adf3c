namespace CalnoVia.Imaging
{
    /// <summary>What <see cref="OptimizeImage.Optimize"/> did with one image.</summary>
    public class OptimizeResults
    {
        private readonly long _length;

        internal OptimizeResults(bool modified, string fileName, int width, int height, long length)
        {
            Modified = modified;
            FileName = fileName;
            Width = width;
            Height = height;
            _length = length;
        }

        /// <summary>True when a smaller file was written; false leaves the copying to the caller.</summary>
        public bool Modified { get; }

        /// <summary>The name of the written file in the output folder (a converted image ends in .jpg).</summary>
        public string FileName { get; }

        public int Width { get; }

        public int Height { get; }

        public override string ToString()
        {
            return Modified ? $"({Width}x{Height}, {_length} bytes)" : "(not modified)";
        }
    }
}
