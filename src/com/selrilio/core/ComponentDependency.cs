/*
 * An attribute a class can carry several times, and pass on to subclasses, that names a Unity
 * Component type the class depends on and where to look for it. The location defaults to Scene.
 */
using System;
using UnityEngine;

namespace com.selrilio.core {
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = true)]
    public sealed class ComponentDependency : Attribute {
        private readonly Type _type;
        private readonly DependencyLocation _location;

        public ComponentDependency(Type type) : this(type, DependencyLocation.Scene) {
        }

        public ComponentDependency(Type type, DependencyLocation location) {
            // IsSubclassOf is strict, so typeof(Component) itself is rejected and only derived
            // types pass.
            if (type.IsSubclassOf(typeof(Component)) == false) {
                throw new Exception("Type must be a sub class of Component");
            }

            _type = type;
            _location = location;
        }

        public Type type {
            get {
                return _type;
            }
        }

        public DependencyLocation location {
            get {
                return _location;
            }
        }

        public enum DependencyLocation {
            GameObject,
            Parent,
            Root,
            Scene
        }
    }
}
