// Stand-in for the pendant host runtime's message bus (the reflector), which cannot be had here:
// handlers are kept per category and a message is delivered at once to every handler of its
// category.
using System;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.WinCore.TPAppFwkRuntime
{
	/// <summary>
	/// Handles a message delivered by the <see cref="TafReflector"/>.
	/// </summary>
	public delegate void TafReflectionMessageHandler(object sender, TafReflectionMessage message);

	/// <summary>
	/// A message sent on the reflector under a category.
	/// </summary>
	public class TafReflectionMessage
	{
		/// <summary>
		/// Initializes a new message of <paramref name="category"/>.
		/// </summary>
		public TafReflectionMessage(string category, string message)
		{
			Category = category;
			Message = message;
		}

		/// <summary>
		/// Gets the category the message is delivered under.
		/// </summary>
		public string Category { get; private set; }

		/// <summary>
		/// Gets the message text.
		/// </summary>
		public string Message { get; private set; }

		/// <summary>
		/// Gets or sets the additional data of the message.
		/// </summary>
		public object Data { get; set; }

		/// <summary>
		/// Gets or sets the object that sends the message.
		/// </summary>
		public object Sender { get; set; }
	}

	/// <summary>
	/// The message bus between the pendant's applications.
	/// </summary>
	public static class TafReflector
	{
		/// <summary>
		/// Handlers by category.
		/// </summary>
		private static readonly Dictionary<string, List<TafReflectionMessageHandler>> _handlers =
			new Dictionary<string, List<TafReflectionMessageHandler>>();

		/// <summary>
		/// Delivers the messages of <paramref name="category"/> to <paramref name="handler"/>.
		/// </summary>
		public static void SubscribeCategory(object subscriber, TafReflectionMessageHandler handler, string category)
		{
			lock (_handlers)
			{
				List<TafReflectionMessageHandler> handlers;
				if (!_handlers.TryGetValue(category, out handlers))
					_handlers[category] = handlers = new List<TafReflectionMessageHandler>();
				handlers.Add(handler);
			}
		}

		/// <summary>
		/// Stops delivering the messages of <paramref name="category"/> to <paramref name="handler"/>.
		/// </summary>
		public static void UnsubscribeCategory(object subscriber, TafReflectionMessageHandler handler, string category)
		{
			lock (_handlers)
			{
				List<TafReflectionMessageHandler> handlers;
				if (_handlers.TryGetValue(category, out handlers))
					handlers.Remove(handler);
			}
		}

		/// <summary>
		/// Delivers <paramref name="message"/> to every handler of its category, with its sender.
		/// </summary>
		public static void SendTafReflectorMessage(TafReflectionMessage message)
		{
			// Handlers run outside the lock on a copy, so they may send or subscribe themselves.
			TafReflectionMessageHandler[] handlers;
			lock (_handlers)
			{
				List<TafReflectionMessageHandler> list;
				if (!_handlers.TryGetValue(message.Category, out list))
					return;
				handlers = list.ToArray();
			}
			foreach (TafReflectionMessageHandler handler in handlers)
				handler(message.Sender, message);
		}
	}

	/// <summary>
	/// Reports the exceptions of the pendant's applications.
	/// </summary>
	public static class ExceptionHandler
	{
		/// <summary>
		/// Writes one line naming the application, the method and the exception to standard error.
		/// </summary>
		public static void HandleException(string application, string method, Exception e)
		{
			Console.Error.WriteLine("{0}.{1}: {2}: {3}", application, method, e.GetType().Name, e.Message);
		}
	}
}
