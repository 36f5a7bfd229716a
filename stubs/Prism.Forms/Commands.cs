// Stand-in for Prism.Commands' DelegateCommand<T>: runs an action with the command parameter;
// ObservesCanExecute takes can-execute from a property and follows its change notifications.
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Input;

namespace Prism.Commands
{
    public class DelegateCommand<T> : ICommand
    {
        readonly Action<T> executeMethod;
        Func<bool> canExecuteMethod = () => true;

        public DelegateCommand(Action<T> executeMethod) => this.executeMethod = executeMethod;

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => canExecuteMethod();

        public void Execute(object parameter) => executeMethod(parameter is T value ? value : default);

        /// <summary>The expression reads a property of an object that raises PropertyChanged.</summary>
        public DelegateCommand<T> ObservesCanExecute(Expression<Func<bool>> canExecuteExpression)
        {
            canExecuteMethod = canExecuteExpression.Compile();
            if (canExecuteExpression.Body is MemberExpression member
                && Expression.Lambda(member.Expression).Compile().DynamicInvoke() is INotifyPropertyChanged owner)
            {
                owner.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == member.Member.Name)
                    {
                        CanExecuteChanged?.Invoke(this, EventArgs.Empty);
                    }
                };
            }

            return this;
        }
    }
}
