// Stand-in for the Xceed Extended WPF Toolkit: maps the toolkit's XAML namespace onto these controls.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]
