// Stand-in for Prism (Prism.Core / Prism.Wpf), which cannot be had here: the Prism.Commands members BidReader
// calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;

namespace Prism.Commands
{
    public abstract class DelegateCommandBase : ICommand
    {
        public event EventHandler CanExecuteChanged;

        public abstract bool CanExecute(object parameter);

        public abstract void Execute(object parameter);

        public void RaiseCanExecuteChanged()
        {
            // Raised on the caller's thread; Prism posts it to the synchronization context
            // captured when the command was built.
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raises CanExecuteChanged whenever the owner of the property in the expression reports that
        /// property changed.
        /// </summary>
        protected void Observe<T>(Expression<Func<T>> propertyExpression)
        {
            MemberExpression member = (MemberExpression)propertyExpression.Body;
            object owner = member.Expression is ConstantExpression constant
                ? constant.Value
                : Expression.Lambda(member.Expression).Compile().DynamicInvoke();
            if (owner is INotifyPropertyChanged notifier)
            {
                notifier.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == member.Member.Name)
                    {
                        RaiseCanExecuteChanged();
                    }
                };
            }
        }
    }

    public class DelegateCommand : DelegateCommandBase
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        /// <summary>
        /// Prism's constructor throws ArgumentNullException for a null execute or canExecute; here
        /// a null canExecute means always runnable.
        /// </summary>
        public DelegateCommand(Action execute, Func<bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute ?? (() => true);
        }

        public override bool CanExecute(object parameter)
        {
            return _canExecute();
        }

        public override void Execute(object parameter)
        {
            _execute();
        }

        public DelegateCommand ObservesProperty<T>(Expression<Func<T>> propertyExpression)
        {
            Observe(propertyExpression);
            return this;
        }
    }

    public class DelegateCommand<T> : DelegateCommandBase
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        public DelegateCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute ?? (p => true);
        }

        public override bool CanExecute(object parameter)
        {
            return _canExecute((T)parameter);
        }

        public override void Execute(object parameter)
        {
            _execute((T)parameter);
        }
    }

    /// <summary>
    /// Runs every registered command that can run; it can run while it has commands and all of them
    /// can.
    /// </summary>
    public class CompositeCommand : ICommand
    {
        private readonly List<ICommand> _commands = new List<ICommand>();

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Prism throws on registering the same command twice; this stub adds it again.
        /// </summary>
        public void RegisterCommand(ICommand command)
        {
            lock (_commands)
            {
                _commands.Add(command);
            }
            command.CanExecuteChanged += (s, e) => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        private ICommand[] Commands
        {
            get
            {
                lock (_commands)
                {
                    return _commands.ToArray();
                }
            }
        }

        public bool CanExecute(object parameter)
        {
            ICommand[] commands = Commands;
            return commands.Length > 0 && commands.All(c => c.CanExecute(parameter));
        }

        public void Execute(object parameter)
        {
            // Prism runs every registered command without asking CanExecute; this stub skips those
            // that cannot run.
            foreach (ICommand command in Commands.Where(c => c.CanExecute(parameter)))
            {
                command.Execute(parameter);
            }
        }
    }
}
