/*
 * Immutable pair of an operation code and its text parameter, built by CharacterIcon's parser and
 * replayed in order when the icon is drawn.
 */
namespace FlatCake.Drawing
{
    internal readonly struct IconOperation
    {
        public IconOperation(IconOperationCode code, string parameter)
        {
            Code = code;
            Parameter = parameter;
        }

        public IconOperationCode Code { get; }

        public string Parameter { get; }
    }
}
