using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;



namespace Nature.Text
{
    /// <summary>
    /// Defines general services to serialize <see cref="TextSource"/> to <see cref="TextFragment"/>
    /// and post text parsing messages to event listeners.
    /// </summary>
    public class TextSerializer
    {
        /// <summary>
        /// Keeps every submitted event, so Errors and Warnings can be read after parsing; both
        /// re-filter and sort the whole list on each enumeration.
        /// </summary>
        private class TextInfoMessageListener : ITextInfoEventListener
        {
            /// <summary>
            /// Gets the collection of all error events from this listener.
            /// </summary>
            public IEnumerable<TextInfoEventArgs> Errors
            {
                get
                {
                    return m_textInfoEventArgs
                        .Where(i => i.InfoType == TextInfoType.Error)
                        .OrderBy(i => i.Fragment);
                }
            }

            /// <summary>
            /// Gets the collection of all warning events from this listener.
            /// </summary>
            public IEnumerable<TextInfoEventArgs> Warnings
            {
                get
                {
                    return m_textInfoEventArgs
                        .Where(i => i.InfoType == TextInfoType.Warning)
                        .OrderBy(i => i.Fragment);
                }
            }

            /// <summary>
            /// Occurs when message has been submitted to this object.
            /// </summary>
            public event TextInfoEventHandler TextInfoMessage;

            /// <summary>
            /// Submits the text information event to listeners.
            /// </summary>
            /// <param name="args"></param>
            public void Submit(TextInfoEventArgs args)
            {
                // The event is recorded before handlers run, so it still counts as an error or
                // warning even if a handler throws.
                m_textInfoEventArgs.Add(args);
                // The local copy keeps a handler removed on another thread from turning the field
                // null between the check and the call.
                TextInfoEventHandler handler = TextInfoMessage;
                if (handler != null)
                {
                    handler(this, args);
                }
            }

            private readonly List<TextInfoEventArgs> m_textInfoEventArgs = new List<TextInfoEventArgs>();
        }



        // Events implementation as Field-like events to save memory & performance
        private TextInfoEventHandler m_textInfoMessageDelegate;
        /// <summary>
        /// Posts the <see cref="TextInfoType.Message"/> message to listeners.
        /// </summary>
        public event TextInfoEventHandler TextInfoMessage
        {
            add
            {
                TextInfoEventHandler oldValue;
                TextInfoEventHandler newValue;

                // Lock-free subscribe: Delegate.Combine builds a new delegate, and the swap only
                // succeeds if no other thread replaced the field since it was read; otherwise it
                // retries with the newer value.
                do
                {
                    oldValue = m_textInfoMessageDelegate;
                    newValue = (TextInfoEventHandler)Delegate.Combine(oldValue, value);
                }
                while (Interlocked.CompareExchange(ref m_textInfoMessageDelegate, newValue, oldValue) != oldValue);
            }
            remove
            {
                TextInfoEventHandler oldValue;
                TextInfoEventHandler newValue;

                do
                {
                    oldValue = m_textInfoMessageDelegate;
                    newValue = (TextInfoEventHandler)Delegate.Remove(oldValue, value);
                }
                while (Interlocked.CompareExchange(ref m_textInfoMessageDelegate, newValue, oldValue) != oldValue);
            }
        }



        private TextInfoEventHandler m_textInfoErrorDelegate;
        /// <summary>
        /// Posts the <see cref="TextInfoType.Error"/> message to listeners.
        /// </summary>
        public event TextInfoEventHandler TextInfoError
        {
            add
            {
                TextInfoEventHandler oldValue;
                TextInfoEventHandler newValue;

                do
                {
                    oldValue = m_textInfoErrorDelegate;
                    newValue = (TextInfoEventHandler)Delegate.Combine(oldValue, value);
                }
                while (Interlocked.CompareExchange(ref m_textInfoErrorDelegate, newValue, oldValue) != oldValue);
            }
            remove
            {
                TextInfoEventHandler oldValue;
                TextInfoEventHandler newValue;

                do
                {
                    oldValue = m_textInfoErrorDelegate;
                    newValue = (TextInfoEventHandler)Delegate.Remove(oldValue, value);
                }
                while (Interlocked.CompareExchange(ref m_textInfoErrorDelegate, newValue, oldValue) != oldValue);
            }
        }



        private TextInfoEventHandler m_textInfoWarningDelegate;
        /// <summary>
        /// Posts the <see cref="TextInfoType.Warning"/> message to listeners.
        /// </summary>
        public event TextInfoEventHandler TextInfoWarning
        {
            add
            {
                TextInfoEventHandler oldValue;
                TextInfoEventHandler newValue;

                do
                {
                    oldValue = m_textInfoWarningDelegate;
                    newValue = (TextInfoEventHandler)Delegate.Combine(oldValue, value);
                }
                while (Interlocked.CompareExchange(ref m_textInfoWarningDelegate, newValue, oldValue) != oldValue);
            }
            remove
            {
                TextInfoEventHandler oldValue;
                TextInfoEventHandler newValue;

                do
                {
                    oldValue = m_textInfoWarningDelegate;
                    newValue = (TextInfoEventHandler)Delegate.Remove(oldValue, value);
                }
                while (Interlocked.CompareExchange(ref m_textInfoWarningDelegate, newValue, oldValue) != oldValue);
            }
        }



        /// <summary>
        /// Translates the <see cref="TextSource"/> object to the specified type target object.
        /// </summary>
        /// <typeparam name="T">The type of target object inherits from <see cref="TextFragment"/>.</typeparam>
        /// <param name="text">The specified <see cref="TextSource"/> to handle.</param>
        /// <returns>A target object of specified type.</returns>
        public T Deserialize<T>(string text)
            where T : TextFragment
        {
            Type type = typeof(T);

            // Try to resolve the metadata of adapter type and text source type
            var customAttr = type.GetCustomAttributes(typeof(TextSourceAttribute), true).OfType<TextSourceAttribute>();
            // Without the attribute the plain TextSource is used; more than one returned attribute
            // would make SingleOrDefault throw.
            Type textSourceType = customAttr.Select(att => att.TextSourceType).SingleOrDefault() ?? typeof(TextSource);

            // The source type needs a public constructor taking a single string, or the call fails
            // with InvalidOperationException.
            ConstructorInfo constructor = textSourceType.GetConstructor(new Type[] { typeof(string) });
            if (constructor == null)
            {
                throw new InvalidOperationException();
            }
            TextSource textSource = (TextSource)constructor.Invoke(new object[] { text });

            // Create event listeners
            TextInfoMessageListener messageListener = new TextInfoMessageListener(); // stores logical analyzing notifations
            // RouteMessage forwards errors and warnings to TextInfoError and TextInfoWarning;
            // TextInfoMessage subscribers get every message through the snapshot below.
            messageListener.TextInfoMessage += RouteMessage;
            // Subscribers are captured once, so handlers added or removed during this parse do not
            // affect its messages; the snapshot is detached again in the finally block.
            TextInfoEventHandler listeners = m_textInfoMessageDelegate;
            if (listeners != null)
            {
                messageListener.TextInfoMessage += listeners;
            }

            try
            {
                // Construct <paramref name="tpye"/> object
                constructor = type.GetConstructor(new Type[] { textSourceType, typeof(ITextInfoEventListener) });
                if (constructor == null)
                {
                    throw new InvalidOperationException();
                }
                // Parsing happens inside this constructor, and messages reach the listener during
                // the call. An exception it throws arrives wrapped in TargetInvocationException.
                // Only errors fail the call with TextFormatException; warnings alone still return
                // the result.
                object target = constructor.Invoke(new object[] { textSource, messageListener });

                // Then determine if there are any error and warning messages
                if (messageListener.Errors.Count() > 0)
                {
                    /* Become syntax error here */
                    throw new TextFormatException(messageListener.Errors);
                }

                // Return parsed data
                return (T)target;
            }
            finally
            {
                if (listeners != null)
                {
                    messageListener.TextInfoMessage -= listeners;
                }
            }
        }

        /// <summary>
        /// Routes text analysis message to listeners.
        /// </summary>
        private void RouteMessage(object sender, TextInfoEventArgs args)
        {
            TextInfoEventHandler listeners = null;

            // Information, and any type not listed here, goes to no specific event; only
            // TextInfoMessage subscribers see it.
            switch (args.InfoType)
            {
                case TextInfoType.Information:
                    break;
                case TextInfoType.Error:
                    listeners = m_textInfoErrorDelegate;
                    if (listeners != null)
                    {
                        listeners(sender, args);
                    }
                    break;
                case TextInfoType.Warning:
                    listeners = m_textInfoWarningDelegate;
                    if (listeners != null)
                    {
                        listeners(sender, args);
                    }
                    break;
            }
        }
    }



    /// <summary>
    /// Represents the metadata of a <see cref="TextFragment"/> on how to 
    /// breakup its text specified by <see cref="Text"/> property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple=false)]
    public class TextSourceAttribute : Attribute
    {
        public TextSourceAttribute(Type textSourceType)
        {
            this.TextSourceType = textSourceType;
        }

        public Type TextSourceType { get; private set; }
    }
}
