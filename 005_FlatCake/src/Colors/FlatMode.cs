/*
 * Light and dark modes; Day and Night are aliases sharing Light's and Dark's values.
 */
namespace FlatCake.Colors;

public enum FlatMode
{
    Light,
    Dark,
    Day = Light,
    Night = Dark
}
