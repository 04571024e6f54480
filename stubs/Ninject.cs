// Stand-in for Ninject (no registry here serves it): modules record bindings, the kernel creates the bound class.
using System;
using System.Collections.Generic;

namespace Ninject.Modules
{
  public abstract class NinjectModule
  {
    internal readonly Dictionary<Type, Type> Bindings = new();
    public abstract void Load();
    protected Binding<T> Bind<T>() => new(Bindings);
  }

  public class Binding<T>(Dictionary<Type, Type> bindings)
  {
    public void To<TImplementation>() where TImplementation : T => bindings[typeof(T)] = typeof(TImplementation);
  }
}

namespace Ninject
{
  public class StandardKernel
  {
    private readonly Dictionary<Type, Type> _bindings = new();

    public StandardKernel(params Modules.NinjectModule[] modules)
    {
      foreach (var module in modules)
      {
        module.Load();
        foreach (var binding in module.Bindings) _bindings[binding.Key] = binding.Value;
      }
    }

    /// <summary>
    /// Unlike Ninject, this needs an explicit binding and a parameterless constructor, while
    /// Ninject self-binds concrete classes and injects constructor arguments.
    /// </summary>
    public T Get<T>() => (T)Activator.CreateInstance(_bindings[typeof(T)]);
  }
}
