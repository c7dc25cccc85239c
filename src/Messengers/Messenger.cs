using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace SELROZA.BendCalc.Messengers
{
    /// <summary>
    /// Sends the app's messages through Xamarin.Forms MessagingCenter: a Send reaches every
    /// subscriber of that message with its payload. MessagingCenter holds a callback strongly
    /// unless it is a method of the subscriber itself, so each callback is wrapped in a handler
    /// that subscribes in its own name and lives exactly as long as the real subscriber.
    /// </summary>
    public abstract class Messenger<TMessenger, TMessage> where TMessenger : Messenger<TMessenger, TMessage>, new()
    {
        static readonly ConditionalWeakTable<object, List<object>> handlers = new ConditionalWeakTable<object, List<object>>();

        public static TMessenger Instance { get; } = new TMessenger();

        public void Send(TMessage message)
        {
            MessagingCenter.Send(Instance, message.ToString());
        }

        public void Send<T>(TMessage message, T payload)
        {
            MessagingCenter.Send(Instance, message.ToString(), payload);
        }

        public static void Subscribe(object subscriber, TMessage message, Action callback)
        {
            var handler = Keep(subscriber, new Handler<object>(payload => callback()));
            MessagingCenter.Subscribe<TMessenger>(handler, message.ToString(), handler.Receive);
        }

        public static void Subscribe<T>(object subscriber, TMessage message, Action<T> callback)
        {
            var handler = Keep(subscriber, new Handler<T>(callback));
            MessagingCenter.Subscribe<TMessenger, T>(handler, message.ToString(), handler.Receive);
        }

        static Handler<T> Keep<T>(object subscriber, Handler<T> handler)
        {
            handlers.GetOrCreateValue(subscriber).Add(handler);
            return handler;
        }

        sealed class Handler<T>
        {
            readonly Action<T> callback;

            public Handler(Action<T> callback)
            {
                this.callback = callback;
            }

            public void Receive(TMessenger sender) => callback(default(T));

            public void Receive(TMessenger sender, T payload) => callback(payload);
        }
    }
}
