using System;
using System.Runtime.CompilerServices;

namespace AutomaticPartsID
{
    // used to handle events  from the Engine

    public delegate void EngineUpdateCreateMarkupProgressEventHandler(Int32 minPos, Int32 maxPos, Int32 currPos, string labelText);

    // NOTE: "static" is used to avoid declaring events in the class that specifies them. For details
    //        search for Actify SpinFire Engine Events Framework.doc
    public static class UpdateCreateProgressEvents // mandatory keyword "static"
    {
        /// <summary>
        /// Static so the progress event is process-wide and needs no instance of the publishing
        /// class.
        /// </summary>
        static EngineUpdateCreateMarkupProgressEventHandler updateProgress;

        static public event EngineUpdateCreateMarkupProgressEventHandler updateEvent
        {
            // Type-level locking serialises subscription changes made through the event accessors.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { updateProgress = updateProgress + value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { updateProgress = updateProgress - value; }
        }

        /// <summary>
        /// Not locked, unlike the event accessors, so concurrent use with them can lose a
        /// subscription.
        /// </summary>
        public static void Advise(IUpdateEvents itfImpl)
        {
            updateProgress = updateProgress + new EngineUpdateCreateMarkupProgressEventHandler(itfImpl.UpdateCreateMarkupProgress);
        }

        public static void Unadvise(IUpdateEvents itfImpl)
        {
            // Removal by equal delegate, so Unadvise undoes an earlier Advise for the same object.
            updateProgress = updateProgress - new EngineUpdateCreateMarkupProgressEventHandler(itfImpl.UpdateCreateMarkupProgress);
        }

        /// <summary>
        /// The positions are passed through unchecked, so listeners must handle currPos outside
        /// minPos..maxPos.
        /// </summary>
        public static void GenerateUpdateEvent(Int32 minPos, Int32 maxPos, Int32 currPos, string labelText)
        {
            // The field is read twice, so an unsubscribe between the check and the call can leave
            // it null and throw.
            if (haveSigners() == true) updateProgress(minPos, maxPos, currPos, labelText);
        }

        public static bool haveSigners()
        {
            if (updateProgress == null) { return false; }
            return true;
        }
    }

}
