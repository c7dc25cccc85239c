using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace SELROZA.BendCalc.Messengers
{
    /// <summary>
    /// Sends the app's messages through Xamarin.Forms MessagingCenter: a Send reaches every
    /// subscriber of that message with its payload. MessagingCenter holds callbacks weakly, so the
    /// wrapping callbacks are kept alive for as long as their subscriber lives.
    /// </summary>
    public abstract class Messenger<TMessenger, TMessage> where TMessenger : Messenger<TMessenger, TMessage>, new()
    {
        static readonly ConditionalWeakTable<object, List<Delegate>> callbacks = new ConditionalWeakTable<object, List<Delegate>>();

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
            Action<TMessenger> handler = sender => callback();
            callbacks.GetOrCreateValue(subscriber).Add(handler);
            MessagingCenter.Subscribe(subscriber, message.ToString(), handler);
        }

        public static void Subscribe<T>(object subscriber, TMessage message, Action<T> callback)
        {
            Action<TMessenger, T> handler = (sender, payload) => callback(payload);
            callbacks.GetOrCreateValue(subscriber).Add(handler);
            MessagingCenter.Subscribe(subscriber, message.ToString(), handler);
        }
    }
}
