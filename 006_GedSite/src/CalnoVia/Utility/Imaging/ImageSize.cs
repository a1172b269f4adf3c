namespace CalnoVia.Imaging
{
    /// <summary>
    /// A width and height that serves as a frame: other sizes are scaled to fit it, keeping their
    /// aspect ratio. (FlatCake.Drawing.ImageSize is the same frame for the controls.)
    /// </summary>
    public readonly struct ImageSize
    {
        public ImageSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }

        public int Height { get; }

        /// <summary>
        /// A size that already fits the frame is kept; a larger one is scaled by the smaller of the
        /// two frame-to-size ratios, so a frame of 200 by 100 makes 400 by 100 into 200 by 50.
        /// </summary>
        public ImageSize ResizeShrinkOnly(int currentWidth, int currentHeight)
        {
            if (currentWidth <= Width && currentHeight <= Height)
            {
                return new ImageSize(currentWidth, currentHeight);
            }

            double widthScale = (double)Width / currentWidth;
            double heightScale = (double)Height / currentHeight;
            return widthScale < heightScale
                ? new ImageSize(Width, (int)(currentHeight * widthScale))
                : new ImageSize((int)(currentWidth * heightScale), Height);
        }

        public override string ToString()
        {
            return $"{Width}w,{Height}h";
        }
    }
}
