using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core
{
	/// <summary>
	///     Determines whether the instance the released resources owns can be used to release asynchronously.
	///     In case <see cref="IAsyncDisposable" /> is implemented (see: <see cref="AsyncDisposable" /> ) the user can do a
	///     synchronous disposing of the instance with legacy <see cref="System.IDisposable.Dispose">System.IDisposable</see>
	///     pattern or by an asynchronous disposing with
	///     <see cref="DisposeAsync">Method: DisposeAsync</see> in combination with the C#7(.3) syntax
	///     <see href="https://docs.microsoft.com/en-us/dotnet/csharp/programming-guide/statements-expressions-operators/using">
	///         using declarations
	///         and
	///         statements
	///     </see> like:
	///     <code>
	///     using IAsyncDisposable obj = new Class();
	///     //async disposal will be performed after the end of the respective scope
	/// </code>
	/// </summary>
	public interface IAsyncDisposable
	{
		/// <summary>
		///     Released resources owned by the instance by using asynchronous methods
		///     In case no asynchronous functionality is supported, or no asynchronous methods are needed, use an
		///     <see cref="AsyncDisposable">AsyncDisposable</see> derived object as a member of your object like:
		///     <code>
		///     public override Task DisposeAsync()
		///     {
		///     NotifyObservers(DelayedAcknowledgeCallbackStatus.Cancel);
		///     return _asyncDisposable.DisposeAsync();
		///     }
		///     private ICallbackView _callback;
		///     private IAsyncDisposable _asyncDisposable = new AsyncDisposable(() => _callback.CloseAndExit(), () => _callback = null);
		/// </code>
		/// </summary>
		Task DisposeAsync();
	}
}
