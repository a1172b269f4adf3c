using System;
using System.Linq;
using CalnoVia.Html;
using GedSite.ScriptLibrary;

%Script%
