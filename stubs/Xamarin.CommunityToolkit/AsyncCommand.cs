// Stand-in for Xamarin.CommunityToolkit.ObjectModel.AsyncCommand and AsyncCommand<T>: an ICommand
// that runs an async delegate. Several runs may overlap; an exception of the delegate is not caught.
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Xamarin.CommunityToolkit.ObjectModel
{
    public class AsyncCommand : ICommand
    {
        readonly Func<Task> execute;
        readonly Func<bool> canExecute;

        public AsyncCommand(Func<Task> execute, Func<bool> canExecute = null)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => canExecute?.Invoke() ?? true;

        public Task ExecuteAsync() => execute();

        public void Execute(object parameter) => Run(ExecuteAsync());

        // Lets the run go on without waiting; an exception of it is thrown on the caller's context.
        internal static async void Run(Task task) => await task;
    }

    public class AsyncCommand<T> : ICommand
    {
        readonly Func<T, Task> execute;
        readonly Func<object, bool> canExecute;

        public AsyncCommand(Func<T, Task> execute, Func<object, bool> canExecute = null)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => canExecute?.Invoke(parameter) ?? true;

        public Task ExecuteAsync(T parameter) => execute(parameter);

        public void Execute(object parameter)
        {
            // The parameter must be a T; null stands for default(T).
            if (!(parameter is T) && !(parameter == null && default(T) == null))
                throw new InvalidCastException($"{nameof(AsyncCommand<T>)} expects a parameter of type {typeof(T).Name}, got {parameter?.GetType().Name ?? "null"}");
            AsyncCommand.Run(ExecuteAsync((T)parameter));
        }
    }
}
