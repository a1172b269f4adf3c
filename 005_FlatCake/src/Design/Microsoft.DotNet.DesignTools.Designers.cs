// The designers' namespace, mapped onto System.Design's ControlDesigner, ParentControlDesigner and ComponentDesigner.
global using System.ComponentModel.Design;
global using System.Windows.Forms.Design;
namespace Microsoft.DotNet.DesignTools.Designers;
