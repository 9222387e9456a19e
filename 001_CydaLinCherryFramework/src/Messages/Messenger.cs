/*
 * Keeps one shared list of typed registrations, guarded by a lock on the list itself. Register
 * appends; Send collects the registrations whose generic type is exactly T and whose token Equals
 * the given one, then runs them outside the lock; Unregister removes by type, recipient and token.
 * Delivery is synchronous, so Send returns only after every matching action has run.
 */
using System;
using System.Collections.Generic;

namespace CydaLin.Cherry.Framework.Messages
{
    /// <summary>
    /// In-app messages: a message of type T sent under a token reaches, at once and on the
    /// sender's thread, every action registered for that type and token.
    /// </summary>
    public class Messenger
    {
        private static readonly Messenger defaultInstance = new Messenger();

        /// <summary>
        /// Actions and recipients are held strongly, so a recipient stays reachable until
        /// Unregister removes it; registering the same action twice delivers each message twice.
        /// </summary>
        private readonly List<IExecuteWithObject> registrations = new List<IExecuteWithObject>();

        public static Messenger Default
        {
            get { return defaultInstance; }
        }

        public void Register<T>(object recipient, object token, Action<T> action)
        {
            lock (registrations)
            {
                registrations.Add(new Registration<T>(recipient, token, action));
            }
        }

        public void Send<T>(T message, object token)
        {
            List<IExecuteWithObject> targets = new List<IExecuteWithObject>();
            lock (registrations)
            {
                foreach (IExecuteWithObject item in registrations)
                {
                    Registration<T> registration = item as Registration<T>;
                    // Matching is by exact T, so an action registered for object gets no string
                    // message; static Equals lets a null token match only registrations made with
                    // a null token.
                    if (registration != null && Equals(registration.Token, token))
                        targets.Add(item);
                }
            }
            // Copied first, so an action may register or unregister while the message goes out.
            foreach (IExecuteWithObject target in targets)
            {
                target.ExecuteWithObject(message);
            }
        }

        public void Unregister<T>(object recipient, object token)
        {
            lock (registrations)
            {
                registrations.RemoveAll(item =>
                {
                    Registration<T> registration = item as Registration<T>;
                    // The recipient is compared by reference and the token by Equals, and every
                    // match is removed, duplicates included.
                    return registration != null && registration.Recipient == recipient && Equals(registration.Token, token);
                });
            }
        }

        private class Registration<T> : IExecuteWithObject
        {
            private readonly Action<T> action;

            public Registration(object recipient, object token, Action<T> action)
            {
                Recipient = recipient;
                Token = token;
                this.action = action;
            }

            public object Recipient { get; private set; }

            public object Token { get; private set; }

            public void ExecuteWithObject(object parameter)
            {
                // From Send this cast cannot fail, because only a Registration<T> for the
                // message's own T is chosen.
                action((T)parameter);
            }
        }
    }
}
