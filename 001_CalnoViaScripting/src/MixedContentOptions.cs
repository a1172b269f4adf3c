/*
 * Bit flags stored in a short; IgnoreVariables is the only defined flag.
 */
using System;

namespace CalnoVia.Scripting;

[Flags]
public enum MixedContentOptions : short
{
    None,
    IgnoreVariables = 1
};
