/*
 * Exposes a single read-only Name for an application version.
 */
using System;

namespace CalteNix.Addax.InnerClasses
{
    public interface IApplicationVersion
    {
        String Name { get; }

    }
}
