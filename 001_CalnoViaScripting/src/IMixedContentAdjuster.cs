/*
 * Defines a single hook that receives and can rework a mutable list of mixed-content items.
 */
using System.Collections.Generic;

namespace CalnoVia.Scripting;

public interface IMixedContentAdjuster
{
    void AdjustItems(List<IMixedContentItem> items);
}
