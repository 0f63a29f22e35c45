/*
 * Declares five Prism pub/sub events for task changes (insert, delete, insert-complete, marking
 * and name), each carrying a TaskEventArg and adding no members.
 */
using System.Runtime.CompilerServices;
using Microsoft.Practices.Prism.PubSubEvents;
using SELBENOR.Goals.Infrastructure.Models;

namespace SELBENOR.Goals.Infrastructure.Events
{
    public class InsertTaskEvent : PubSubEvent<TaskEventArg>
    {
    }

    public class DeleteTaskEvent : PubSubEvent<TaskEventArg>
    {
    }

    public class InsertTaskCompleteEvent : PubSubEvent<TaskEventArg>
    {
    }

    public class TaskMarkedEvent : PubSubEvent<TaskEventArg>
    {
    }

    public class TaskNameEvent : PubSubEvent<TaskEventArg>
    {
    }
}
