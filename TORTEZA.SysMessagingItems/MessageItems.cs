using System;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// The kind of a messaging item; each item class sets its own kind, and a meeting request is an
    /// AppointmentItem marked IPM_MEETINGREQ.
    /// </summary>
    public enum IPMClassType
    {
        IPM_APPOINTMENT,
        IPM_CONTACT,
        IPM_DISTLIST,
        IPM_NOTE,
        IPM_TASK,
        IPM_MAIL,
        IPM_ACTIVITY,
        IPM_MEETINGREQ
    }

    /// <summary>
    /// What every messaging item has: its kind and its subject.
    /// </summary>
    public class GenericMessageItem
    {
        public IPMClassType m_objIPMClassType;
        public string Subject = "";
    }

    public class Mail : GenericMessageItem
    {
        public DateTime ReceivedDateTime;
        /// <summary>
        /// Temporary file holding the exported message; deleted once the message is written.
        /// </summary>
        public string m_strEMLFilePath;

        public Mail() { m_objIPMClassType = IPMClassType.IPM_MAIL; }
    }

    public class AppointmentItem : GenericMessageItem
    {
        public DateTime ReceivedTime;
        /// <summary>
        /// Temporary file holding the exported appointment; deleted once it is written.
        /// </summary>
        public string ICSPath;

        public AppointmentItem() { m_objIPMClassType = IPMClassType.IPM_APPOINTMENT; }
    }

    public class ContactItem : GenericMessageItem
    {
        public DateTime ReceivedTime;
        /// <summary>
        /// Temporary file holding the exported contact; deleted once it is written.
        /// </summary>
        public string VCardPath;

        public ContactItem() { m_objIPMClassType = IPMClassType.IPM_CONTACT; }
    }

    public class DistListItem : GenericMessageItem
    {
        public DateTime ReceivedTime;

        public DistListItem() { m_objIPMClassType = IPMClassType.IPM_DISTLIST; }
    }

    public class NoteItem : GenericMessageItem
    {
        public DateTime ReceivedTime;

        public NoteItem() { m_objIPMClassType = IPMClassType.IPM_NOTE; }
    }

    public class JournalItem : GenericMessageItem
    {
        public DateTime ReceivedTime;

        public JournalItem() { m_objIPMClassType = IPMClassType.IPM_ACTIVITY; }
    }

    public class TaskItem : GenericMessageItem
    {
        public DateTime StartDate;

        public TaskItem() { m_objIPMClassType = IPMClassType.IPM_TASK; }
    }
}
