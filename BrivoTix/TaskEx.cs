/*
 * Extends tasks with retry loops, continuations that run an action whatever the outcome and then
 * rethrow a fault's first inner exception, fire-and-forget crash reporting, a status check and
 * synchronous waiting on async delegates. ThenExecute, RunForget and LogExceptions attach
 * continuations, so their work happens after the source task completes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BrivoTix
{
	public static class TaskEx
	{
		/// <summary>
		/// retryCount is extra attempts after the first: with 2, func runs up to three times and
		/// the third failure's exception propagates to the caller.
		/// </summary>
		public static async Task<TResult> Retry<TResult>(this Func<Task<TResult>> func, int retryCount)
		{
			while (true)
			{
				try
				{
					return await func.Invoke();
				}
				catch (Exception)
				{
					if (retryCount == 0)
						throw;

					retryCount--;
				}
			}
		}

		public static async Task Retry(this Func<Task> func, int retryCount)
		{
			while (true)
			{
				try
				{
					await func.Invoke();
					break;
				}
				catch (Exception)
				{
					if (retryCount == 0)
						throw;

					retryCount--;
				}
			}
		}

		public static Task ThenExecute<TResult>(this Task<TResult> task, Action<TResult> action, bool forceHandleOnMainThread = false)
		{
			if (task == null)
				throw new ArgumentNullException(nameof(task));

			if (action == null)
				throw new ArgumentNullException(nameof(action));

			// The action runs even when the task faulted or was cancelled; it then receives the
			// default value before the task's own exception is rethrown.
			return task.ContinueWith(tResult =>
			{
				var result = tResult.Status == TaskStatus.RanToCompletion ? tResult.Result : default(TResult);
				// With forceHandleOnMainThread the action is only queued, so this continuation can
				// rethrow and finish before the action runs.
				if (forceHandleOnMainThread)
					Xamarin.Forms.Device.BeginInvokeOnMainThread(() => action.Invoke(result));
				else
					action.Invoke(result);

				var exception = UnwrapTaskException(tResult);
				if (exception != null)
					throw exception;
			});
		}
		public static Task ThenExecute(this Task task, Action action, bool forceHandleOnMainThread = false)
		{
			if (task == null)
				throw new ArgumentNullException(nameof(task));

			if (action == null)
				throw new ArgumentNullException(nameof(action));

			return task.ContinueWith(tResult =>
			{
				if (forceHandleOnMainThread)
					Xamarin.Forms.Device.BeginInvokeOnMainThread(action);
				else
					action.Invoke();

				var exception = UnwrapTaskException(tResult);
				if (exception != null)
					throw exception;
			});
		}
		public static void RunForget(this Task task, Action<Exception> exceptionHandling = null, bool forceHandleOnMainThread = false)
		{
			if (task == null)
				throw new ArgumentNullException(nameof(task));

			// OnlyOnFaulted skips this continuation for successful or cancelled tasks; a fault is
			// reported whether or not a handler was given.
			task.ContinueWith(tResult =>
			{
				var exception = UnwrapTaskException(tResult);
				if (exception != null && exceptionHandling != null)
				{
					if (forceHandleOnMainThread)
						Xamarin.Forms.Device.BeginInvokeOnMainThread(() => exceptionHandling(exception));
					else
						exceptionHandling(exception);
				}

				task.AppCenterCrashReport("task", e: exception);
			}, TaskContinuationOptions.OnlyOnFaulted);
		}

		public static bool TaskIsRunning(this Task task)
		{
			if (task == null)
				return false;
				
			var status = task.Status;
			// Created counts as running, so a task built but not yet started reads as running;
			// completed, faulted and cancelled tasks do not.
			if (status == TaskStatus.Created || status == TaskStatus.Running || status == TaskStatus.WaitingForActivation || status == TaskStatus.WaitingForChildrenToComplete || status == TaskStatus.WaitingToRun)
				return true;

			return false;
		}

		private static Exception UnwrapTaskException(Task task)
		{
			var ex = task.Exception;
			// First inner exception of the task's AggregateException, else the aggregate, or null
			// when the task did not fault.
			return ex?.InnerException ?? ex;
		}
		public static void LogExceptions(this Task task)
		{
			task.ContinueWith(t =>
			{
				// Flatten expands nested aggregates so each leaf exception gets its own report.
				foreach (var ex in t.Exception.Flatten().InnerExceptions)
				{
					"TaskEx".AppCenterCrashReport("LogExceptions", e: ex);
				}
			}, TaskContinuationOptions.OnlyOnFaulted);
		}

		/// <summary>
		/// Running delegates on TaskScheduler.Default keeps their awaits off the caller's
		/// synchronization context, so blocking on GetResult does not deadlock on it.
		/// </summary>
		private static readonly TaskFactory _taskFactory = new
			TaskFactory(CancellationToken.None, TaskCreationOptions.None, TaskContinuationOptions.None, TaskScheduler.Default);
		public static TResult RunSync<TResult>(this Func<Task<TResult>> func)
			=> _taskFactory.StartNew(func).Unwrap().GetAwaiter().GetResult();


		public static void RunSync(Func<Task> func)
			=> _taskFactory.StartNew(func).Unwrap().GetAwaiter().GetResult();
	}
}
