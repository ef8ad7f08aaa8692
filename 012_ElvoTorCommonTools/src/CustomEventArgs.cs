/*
 * EventArgs that carries one typed payload; Create builds one inline when raising an event.
 */
using System;

namespace ElvoTor.CommonTools
{
    public class CustomEventArgs<T> : EventArgs
    {
        public T EventData { get; set; }

        public static CustomEventArgs<T> Create(T eventData)
        {
            return new CustomEventArgs<T> { EventData = eventData };
        }
    }
}
