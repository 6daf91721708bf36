/*
 * Named component that supplies Autofac modules and is activated and deactivated against a
 * lifetime scope.
 */
using Autofac;
using System.Collections.Generic;

namespace CalteNix.Addax
{
	public interface IComponent
	{
		void Activate(ILifetimeScope scope);

		void Deactivate(ILifetimeScope scope);

		IEnumerable<Module> GetModules();

		string Name { get; }
	}
}
