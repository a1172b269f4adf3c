using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CalnoVia.Genealogy;
using CalnoVia.Html;
using GedSite;

%Script%
