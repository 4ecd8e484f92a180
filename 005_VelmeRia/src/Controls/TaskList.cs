using System.Windows.Controls;

namespace VelmeRia.Controls
{
    /// <summary>
    /// The list of scheduled tasks in ExtractExport (collapsed there; cmbSchedules lists the
    /// schedules instead). Its selection is reported with the TaskItems added and removed.
    /// </summary>
    public class TaskList : UserControl
    {
        public event SimpleSelectionChangedEvent SelectionChanged;
    }

    /// <summary>
    /// One entry of a TaskList: a task of the scheduler.
    /// </summary>
    public class TaskItem
    {
        public TaskItem(SchTasks.Task task)
        {
            Task = task;
        }

        public SchTasks.Task Task { get; private set; }
    }
}
