using System.Runtime.CompilerServices;

// The tests reach the internal JPK builder.
[assembly: InternalsVisibleTo("CalteNix.Tests")]
