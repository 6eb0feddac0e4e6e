/*
 * Provides a MarshalByRefObject base whose public RemotableChangeEvent passes each database change
 * event on to the subclass's InternalChangeEvent override.
 */
using System;
using ChangeEventArgs = ALRINO.Scheduler.Database.ChangeEventArgs;

namespace ALRINO.Scheduler
{
    [Serializable]
    public abstract class RemotableChangeEventSink : System.MarshalByRefObject
    {
        protected abstract void InternalChangeEvent(object sender, ChangeEventArgs e);

        /// <summary>
        /// Non-virtual public entry point; subclasses add handling only by overriding
        /// InternalChangeEvent.
        /// </summary>
        public void RemotableChangeEvent(object sender, ChangeEventArgs e)
        {
            this.InternalChangeEvent(sender, e);
        }
    }
}
