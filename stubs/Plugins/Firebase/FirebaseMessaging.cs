// Stand-in for Firebase Cloud Messaging (Firebase.Messaging): no token and no message arrive unless a test raises one; subscribed topics are kept.
using System;
using System.Collections.Generic;

namespace Firebase.Messaging
{
	public class FirebaseMessage
	{
		public string From { get; set; }
	}

	public class TokenReceivedEventArgs : EventArgs
	{
		public string Token { get; set; }
	}

	public class MessageReceivedEventArgs : EventArgs
	{
		public FirebaseMessage Message { get; set; }
	}

	public static class FirebaseMessaging
	{
		public static event EventHandler<TokenReceivedEventArgs> TokenReceived;
		public static event EventHandler<MessageReceivedEventArgs> MessageReceived;

		private static readonly List<string> _topics = new List<string>();
		public static IList<string> subscribedTopics { get { return _topics.AsReadOnly(); } }

		public static void Subscribe(string topic)
		{
			if(_topics.Contains(topic) == false)
				_topics.Add(topic);
		}

		public static void Unsubscribe(string topic)
		{
			_topics.Remove(topic);
		}

		/// <summary>
		/// TEST HOOK: hands a registration token to the handlers, as the service would.
		/// </summary>
		public static void RaiseTokenReceivedForTest(string token)
		{
			var handler = TokenReceived;
			if(handler != null)
				handler(null, new TokenReceivedEventArgs { Token = token });
		}

		/// <summary>
		/// TEST HOOK: delivers a message from the given sender to the handlers.
		/// </summary>
		public static void RaiseMessageReceivedForTest(string from)
		{
			var handler = MessageReceived;
			if(handler != null)
				handler(null, new MessageReceivedEventArgs { Message = new FirebaseMessage { From = from } });
		}
	}
}
