/*
 * Attribute that can appear at most once on a class. It carries an integer priority and an
 * optional group name, which is null when the one-argument constructor is used.
 */
using System;

namespace Core.Prism {
    [AttributeUsage(System.AttributeTargets.Class,AllowMultiple = false)]
    public sealed class PriorityAttribute : Attribute {
        public PriorityAttribute(int priority) : this(priority,null) {
        }

        public PriorityAttribute(int priority,string group) {
            this.Priority = priority;
            this.Group = group;
        }

        public int Priority { get; private set; }
        public string Group { get; private set; }
    }
}
