using System;
using System.Collections.Generic;

namespace RaldaNo
{
    /// <summary>An object that can be selected</summary>
    public interface IIsSelected
    {
        bool IsSelected { get; set; }
    }

    /// <summary>A control whose events can be handed on to another one</summary>
    public interface IControlEventsTransferable
    {
    }

    /// <summary>Notification that something has happened</summary>
    public delegate void EventHappensDelegate();

    /// <summary>A list that disposes each of its disposable items when it is disposed</summary>
    public class DisposableList : List<object>, IDisposable
    {
        public void Dispose()
        {
            foreach (var item in this)
            {
                (item as IDisposable)?.Dispose();
            }
            Clear();
        }
    }
}
