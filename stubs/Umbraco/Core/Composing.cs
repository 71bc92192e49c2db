// Stand-in for the Umbraco 8 host: composition, components and type scanning. The boot that uses
// them is in Web/Runtime.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Umbraco.Core
{
    public enum RuntimeLevel
    {
        Unknown,
        Boot,
        Install,
        Upgrade,
        Run
    }

    /// <summary>Types marked with it are left out of the type scans.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class HideFromTypeFinderAttribute : Attribute
    {
    }
}

namespace Umbraco.Core.Composing
{
    public interface IComponent
    {
        void Initialize();
        void Terminate();
    }

    public interface IComposer
    {
        void Compose(Composition composition);
    }

    public interface IUserComposer : IComposer
    {
    }

    public enum Lifetime
    {
        Transient,
        Request,
        Scope,
        Singleton
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RuntimeLevelAttribute : Attribute
    {
        public RuntimeLevel MinLevel { get; set; } = RuntimeLevel.Boot;
        public RuntimeLevel MaxLevel { get; set; } = RuntimeLevel.Run;
    }

    /// <summary>Orders the items of a collection: lower weights come first.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class WeightAttribute : Attribute
    {
        public WeightAttribute(int weight)
        {
            Weight = weight;
        }

        public int Weight { get; }
    }

    public interface ICollectionBuilder
    {
    }

    /// <summary>An ordered list of types that the boot turns into instances.</summary>
    public abstract class OrderedCollectionBuilderBase<TBuilder, TItem> : ICollectionBuilder
        where TBuilder : OrderedCollectionBuilderBase<TBuilder, TItem>
    {
        private readonly List<Type> _types = new List<Type>();

        public IEnumerable<Type> Types => _types;

        public TBuilder Append<T>() where T : TItem
        {
            if (!_types.Contains(typeof(T)))
                _types.Add(typeof(T));
            return (TBuilder)this;
        }

        public TBuilder Append(Type type)
        {
            if (!_types.Contains(type))
                _types.Add(type);
            return (TBuilder)this;
        }
    }

    public class ComponentCollectionBuilder : OrderedCollectionBuilderBase<ComponentCollectionBuilder, IComponent>
    {
    }

    /// <summary>Registrations and collection builders that the composers fill during boot.</summary>
    public class Composition
    {
        private readonly Dictionary<Type, ICollectionBuilder> _builders = new Dictionary<Type, ICollectionBuilder>();

        /// <summary>
        /// The level is passed in and defaults to Run, whereas Umbraco's Composition carries the
        /// boot's runtime state and composers read the level from RuntimeState.Level.
        /// </summary>
        public Composition(RuntimeLevel level = RuntimeLevel.Run)
        {
            RuntimeLevel = level;
        }

        public RuntimeLevel RuntimeLevel { get; }

        public List<Registration> Registrations { get; } = new List<Registration>();

        public IEnumerable<ICollectionBuilder> CollectionBuilders => _builders.Values;

        public TBuilder WithCollectionBuilder<TBuilder>() where TBuilder : ICollectionBuilder, new()
        {
            if (!_builders.TryGetValue(typeof(TBuilder), out var builder))
                _builders[typeof(TBuilder)] = builder = new TBuilder();
            return (TBuilder)builder;
        }

        public void Register(Type serviceType, Type implementingType, Lifetime lifetime = Lifetime.Transient)
            => Registrations.Add(new Registration(serviceType, implementingType, lifetime));

        public void RegisterUnique<TService, TImplementing>() where TImplementing : TService
        {
            Registrations.RemoveAll(r => r.ServiceType == typeof(TService));
            Register(typeof(TService), typeof(TImplementing), Lifetime.Singleton);
        }
    }

    public class Registration
    {
        public Registration(Type serviceType, Type implementingType, Lifetime lifetime)
        {
            ServiceType = serviceType;
            ImplementingType = implementingType;
            Lifetime = lifetime;
        }

        public Type ServiceType { get; }
        public Type ImplementingType { get; }
        public Lifetime Lifetime { get; }
    }

    public static class RegisterExtensions
    {
        public static void Register<T>(this Composition composition, Lifetime lifetime = Lifetime.Transient)
            => composition.Register(typeof(T), typeof(T), lifetime);
    }

    /// <summary>Finds the concrete classes of a type in the loaded assemblies.</summary>
    public static class TypeFinder
    {
        public static IEnumerable<Type> FindClassesOfType<T>() => FindClassesOfType(typeof(T));

        public static IEnumerable<Type> FindClassesOfType(Type type)
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic && !a.GlobalAssemblyCache)
                .SelectMany(GetTypes)
                .Where(t => t.IsClass && !t.IsAbstract && type.IsAssignableFrom(t)
                            && t.GetCustomAttribute<HideFromTypeFinderAttribute>() == null)
                .ToList();
        }

        private static IEnumerable<Type> GetTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(t => t != null);
            }
        }
    }
}

namespace Umbraco.Core
{
    using Umbraco.Core.Composing;

    public static class CompositionExtensions
    {
        public static ComponentCollectionBuilder Components(this Composition composition)
            => composition.WithCollectionBuilder<ComponentCollectionBuilder>();
    }
}
