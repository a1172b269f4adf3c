/*
 * Contract for types that expose an optional image, which may be null.
 */
using System.Drawing;

namespace FlatCake.Interfaces;
public interface IImage
{
    Image? Image { get; }
}
