namespace FlatCake.Colors;

public enum FlatMode
{
    Light,
    Dark
}
