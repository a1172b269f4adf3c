/*
 * Records where an exhibit was shown by copying the exhibit, parent type and site file name from a
 * handler at construction. It must therefore be built after that handler's PrepareToRender and
 * before the handler is reused for another exhibit. The static comparisons order references by
 * caption, file name, title or short title. Each falls back to the exhibits' own ordering when the
 * keys tie, so equal labels are still ordered by exhibit.
 */
using System;
using CalnoVia.Genealogy;
using CalnoVia.Text;
using CalnoVia.Utility;

namespace GedSite.ExhibitHandlers
{
  /// <summary>
  /// Represents a reference to an exhibit somewhere on the site.
  /// </summary>
  internal sealed class ExhibitReference : IComparable<ExhibitReference>
  {
    public Exhibit Exhibit { get; }
    public ExhibitParent ParentType { get; }
    public IHasExhibits Referrer { get; }
    public string FileName { get; }
    public string HRef { get; }

    public ExhibitReference(
      ExhibitHandler exhibitHandler,
      string href,
      IHasExhibits referrer)
    {
      Exhibit = exhibitHandler.Exhibit;
      ParentType = exhibitHandler.Parent;
      Referrer = referrer;
      FileName = exhibitHandler.SiteFileName;
      HRef = href;
    }

    public override string ToString()
    {
      return this.ParentType.ToString() + " " + this.FileName;
    }

    public int CompareTo(ExhibitReference other)
    {
      return this.Exhibit.CompareTo(other.Exhibit);
    }

    public static Comparison<ExhibitReference> SortCaptionComparison(ImageCaptionPreference captionPreference)
    {
      return (x, y) =>
      {
        string xTitle = x.Exhibit.Title;
        // An image's caption for the chosen preference replaces its title only when it is
        // non-empty; an image titled "Farm" with an empty caption sorts as "Farm".
        if (x.Exhibit is ImageExhibit xCaption)
        {
          string xText = xCaption.Caption(captionPreference);
          if (!xText.IsNullOrEmpty())
            xTitle = xText;
        }

        string yTitle = y.Exhibit.Title;
        if (y.Exhibit is ImageExhibit yCaption)
        {
          string yText = yCaption.Caption(captionPreference);
          if (!yText.IsNullOrEmpty())
            yTitle = yText;
        }

        // String CompareTo uses the current culture, so ordering follows culture rules rather than
        // raw character codes.
        int c = xTitle.CompareTo(yTitle);
        return c == ComparisonResult.XisEqualToY
          ? x.Exhibit.CompareTo(y.Exhibit)
          : c;
      };
    }

    public static Comparison<ExhibitReference> SortFileNameComparison = (x, y) =>
    {
      int c = x.Exhibit.FileName.CompareTo(y.Exhibit.FileName);
      return c == ComparisonResult.XisEqualToY
        ? x.Exhibit.CompareTo(y.Exhibit)
        : c;
    };

    public static Comparison<ExhibitReference> SortTitleComparison = (x, y) =>
    {
      int c = x.Exhibit.Title.CompareTo(y.Exhibit.Title);
      return c == ComparisonResult.XisEqualToY
        ? x.Exhibit.CompareTo(y.Exhibit)
        : c;
    };

    public static Comparison<ExhibitReference> SortShortTitleComparison = (x, y) =>
    {
      int c = x.Exhibit.ShortTitle.CompareTo(y.Exhibit.ShortTitle);
      return c == ComparisonResult.XisEqualToY
        ? x.Exhibit.CompareTo(y.Exhibit)
        : c;
    };
  }
}
