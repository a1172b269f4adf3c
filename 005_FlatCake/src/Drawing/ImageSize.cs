/*
 * Immutable width and height with value equality. It serves as a frame that other sizes are scaled
 * to fit while keeping their aspect ratio.
 */
namespace FlatCake.Drawing
{
    public readonly struct ImageSize
    {
        public int Width { get; }

        public int Height { get; }

        public ImageSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public override bool Equals(object other)
        {
            if (other is ImageSize size)
            {
                return Equals(size);
            }
            else
            {
                return false;
            }
        }

        public bool Equals(ImageSize other)
        {
            return Width == other.Width && Height == other.Height;
        }

        public static bool operator ==(ImageSize a, ImageSize b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(ImageSize a, ImageSize b)
        {
            return !a.Equals(b);
        }

        public override int GetHashCode()
        {
            // Equal sizes always produce equal hashes, because both hashes come from the same two
            // fields that Equals compares.
            return Width.GetHashCode() ^ Height.GetHashCode();
        }

        public ImageSize ResizeShrinkOnly(int currentWidth, int currentHeight)
        {
            return Resize(currentWidth, currentHeight, true);
        }

        /// <summary>
        /// Picks the smaller of the two frame-to-current ratios, so the result fits both frame
        /// dimensions. That side takes the frame value, and the other side is scaled and truncated.
        /// A frame of 200 by 100 with a current size of 400 by 100 gives scales 0.5 and 1.0, so the
        /// result is 200 by 50. Without shrinkOnly, sizes smaller than the frame are enlarged.
        /// </summary>
        public ImageSize Resize(int currentWidth, int currentHeight, bool shrinkOnly = false)
        {
            if (shrinkOnly)
            {
                // A current size that already fits is returned unchanged instead of being
                // enlarged.
                if (currentWidth <= Width && currentHeight <= Height)
                {
                    return new(currentWidth, currentHeight);
                }
            }

            var frameWidthScale = (double)Width / currentWidth;
            var frameHeightScale = (double)Height / currentHeight;

            if (frameWidthScale < frameHeightScale)
            {
                return new(Width, (int)(currentHeight * frameWidthScale));
            }
            else
            {
                return new((int)(currentWidth * frameHeightScale), Height);
            }
        }

        public override string ToString()
        {
            // Formats the width and then the height, for example 200w,100h.
            return string.Format("{0}w,{1}h", Width.ToString(), Height.ToString());
        }
    }
}
