// Stand-in for Prism (Prism.Core / Prism.Wpf), which cannot be had here: the Prism.Ioc members BidReader
// calls, with a small reflection container.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Prism.Ioc
{
    public interface IContainerProvider
    {
        T Resolve<T>();

        T Resolve<T>(string name);

        object Resolve(Type type);

        object Resolve(Type type, string name);
    }

    public interface IContainerRegistry
    {
        IContainerRegistry RegisterInstance<T>(T instance);

        IContainerRegistry RegisterSingleton<T>();

        IContainerRegistry RegisterSingleton<TFrom, TTo>() where TTo : TFrom;

        IContainerRegistry RegisterSingleton<TFrom, TTo>(string name) where TTo : TFrom;

        IContainerRegistry RegisterForNavigation<TView>(string name = null);
    }

    public static class ContainerLocator
    {
        /// <summary>
        /// Prism exposes Container with a getter only, filled through SetContainerExtension; this
        /// stub lets the application set it directly.
        /// </summary>
        public static IContainerProvider Container { get; set; }
    }

    /// <summary>
    /// Builds unregistered concrete types through the constructor with the most resolvable parameters,
    /// non-public ones included. A mapping resolves its target type through the container, so a mapping
    /// onto a registered singleton gives that singleton.
    /// </summary>
    public class ReflectionContainer : IContainerProvider, IContainerRegistry
    {
        private class Registration
        {
            public Type To;
            public bool Singleton;
            public object Instance;
        }

        private readonly Dictionary<Tuple<Type, string>, Registration> _registrations = new Dictionary<Tuple<Type, string>, Registration>();

        public ReflectionContainer()
        {
            RegisterInstance<IContainerProvider>(this);
            RegisterInstance<IContainerRegistry>(this);
        }

        private IContainerRegistry Add(Type from, string name, Registration registration)
        {
            lock (_registrations)
            {
                _registrations[Tuple.Create(from, name)] = registration;
            }
            return this;
        }

        public IContainerRegistry RegisterInstance<T>(T instance)
        {
            return Add(typeof(T), null, new Registration { To = instance.GetType(), Singleton = true, Instance = instance });
        }

        public IContainerRegistry RegisterSingleton<T>()
        {
            return Add(typeof(T), null, new Registration { To = typeof(T), Singleton = true });
        }

        public IContainerRegistry RegisterSingleton<TFrom, TTo>() where TTo : TFrom
        {
            return Add(typeof(TFrom), null, new Registration { To = typeof(TTo), Singleton = true });
        }

        public IContainerRegistry RegisterSingleton<TFrom, TTo>(string name) where TTo : TFrom
        {
            return Add(typeof(TFrom), name, new Registration { To = typeof(TTo), Singleton = true });
        }

        public IContainerRegistry RegisterForNavigation<TView>(string name = null)
        {
            return Add(typeof(object), name ?? typeof(TView).Name, new Registration { To = typeof(TView) });
        }

        public T Resolve<T>()
        {
            return (T)Resolve(typeof(T), null);
        }

        public T Resolve<T>(string name)
        {
            return (T)Resolve(typeof(T), name);
        }

        public object Resolve(Type type)
        {
            return Resolve(type, null);
        }

        public object Resolve(Type type, string name)
        {
            lock (_registrations)
            {
                Registration registration;
                if (_registrations.TryGetValue(Tuple.Create(type, name), out registration))
                {
                    if (registration.Instance != null)
                    {
                        return registration.Instance;
                    }
                    object instance = registration.To == type ? Construct(type) : Resolve(registration.To, null);
                    if (registration.Singleton)
                    {
                        registration.Instance = instance;
                    }
                    return instance;
                }
                if (name != null)
                {
                    throw new InvalidOperationException($"No registration of {type.FullName} named '{name}'.");
                }
                return Construct(type);
            }
        }

        private bool CanResolve(Type type)
        {
            return _registrations.ContainsKey(Tuple.Create(type, (string)null))
                || (type.IsClass && !type.IsAbstract && type != typeof(string) && !typeof(Delegate).IsAssignableFrom(type));
        }

        private object Construct(Type type)
        {
            if (type.IsAbstract || type.IsInterface)
            {
                throw new InvalidOperationException($"{type.FullName} is not registered and cannot be built.");
            }
            ConstructorInfo constructor = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(c => c.GetParameters().All(p => CanResolve(p.ParameterType)))
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault();
            if (constructor == null)
            {
                throw new InvalidOperationException($"{type.FullName} has no constructor the container can fill.");
            }
            object[] arguments = constructor.GetParameters().Select(p => Resolve(p.ParameterType, null)).ToArray();
            try
            {
                return constructor.Invoke(arguments);
            }
            catch (TargetInvocationException ex)
            {
                throw new InvalidOperationException($"Building {type.FullName} failed: {ex.InnerException.Message}", ex.InnerException);
            }
        }
    }
}
