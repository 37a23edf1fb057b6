// Stand-in for the host IDE's API (not the host itself): the component model that fills a
// component's providers, and the type guid that names a component.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace _3S.CoDeSys.Core.Components
{
    /// <summary>
    /// Names a component by a guid, so that it can be asked for specifically.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TypeGuidAttribute : Attribute
    {
        public TypeGuidAttribute(string stGuid)
        {
            Guid = new Guid(stGuid);
        }

        public Guid Guid { get; private set; }
    }
}

namespace _3S.CoDeSys.Core.ComponentModel
{
    using _3S.CoDeSys.Core.Components;

    public interface IDependencyInjectable
    {
        void InjectionComplete();
    }

    public interface ISharedSingleInstanceProvider<T>
    {
        T Value { get; }
    }

    /// <summary>
    /// Marks a provider property to be filled with the one shared instance of the class that
    /// implements the provided type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class InjectSingleInstanceAttribute : Attribute
    {
        public bool Shared { get; set; }
    }

    /// <summary>
    /// Marks a provider property to be filled with the shared instance of the class whose type
    /// guid is the given one.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class InjectSpecificInstanceAttribute : Attribute
    {
        public InjectSpecificInstanceAttribute(string stTypeGuid)
        {
            TypeGuid = new Guid(stTypeGuid);
        }

        public Guid TypeGuid { get; private set; }
        public bool Shared { get; set; }
    }

    public class ComponentModel
    {
        public static readonly ComponentModel Singleton = new ComponentModel();

        Dictionary<Type, object> m_instances = new Dictionary<Type, object>();

        /// <summary>
        /// Fills each property of the object marked for injection with a provider; the
        /// provider looks its instance up on the first read of its value.
        /// </summary>
        public void InjectDependencies(object obj, Type type)
        {
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                InjectSpecificInstanceAttribute specific = property.GetCustomAttribute<InjectSpecificInstanceAttribute>();
                if (specific != null || property.GetCustomAttribute<InjectSingleInstanceAttribute>() != null)
                {
                    Type tProvider = typeof(Provider<>).MakeGenericType(property.PropertyType.GetGenericArguments());
                    property.SetValue(obj, Activator.CreateInstance(tProvider, this, specific == null ? (Guid?)null : specific.TypeGuid));
                }
            }
            IDependencyInjectable injectable = obj as IDependencyInjectable;
            if (injectable != null)
            {
                injectable.InjectionComplete();
            }
        }

        /// <summary>
        /// Returns the shared instance of the loaded class that implements the type (and has the
        /// type guid, where one is given), creating it on the first call.
        /// </summary>
        object GetInstance(Type type, Guid? typeGuid)
        {
            lock (m_instances)
            {
                Type tClass = AppDomain.CurrentDomain.GetAssemblies()
                    .SelectMany(assembly => assembly.GetTypes())
                    .FirstOrDefault(t => t.IsClass && !t.IsAbstract && type.IsAssignableFrom(t)
                        && (typeGuid == null || t.GetCustomAttribute<TypeGuidAttribute>()?.Guid == typeGuid));
                if (tClass == null)
                {
                    throw new InvalidOperationException("No component implements " + type.FullName);
                }
                object instance;
                if (!m_instances.TryGetValue(tClass, out instance))
                {
                    instance = Activator.CreateInstance(tClass);
                    m_instances[tClass] = instance;
                }
                return instance;
            }
        }

        class Provider<T> : ISharedSingleInstanceProvider<T>
        {
            ComponentModel m_componentModel;
            Guid? m_typeGuid;

            public Provider(ComponentModel componentModel, Guid? typeGuid)
            {
                m_componentModel = componentModel;
                m_typeGuid = typeGuid;
            }

            public T Value { get { return (T)m_componentModel.GetInstance(typeof(T), m_typeGuid); } }
        }
    }
}
