// Stands in for a SchTasks folder: a path of the Windows task scheduler ("\Frog\<guid>"), read
// and changed through schtasks /QUERY and /DELETE.
using System;

namespace SchTasks
{
    public class Folder
    {
        private readonly SchTasks scheduler;

        internal Folder(SchTasks scheduler, string path)
        {
            this.scheduler = scheduler;
            Name = path;
        }

        /// <summary>
        /// The folder's full path, as schtasks /TN takes it.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// schtasks has no folder of its own: the folder exists once a task is created in it.
        /// </summary>
        public Folder GetFolder(string name)
        {
            return new Folder(scheduler, Combine(Name, name));
        }

        /// <summary>
        /// Throws when schtasks reports an error, as it does for a task that does not exist.
        /// </summary>
        public Task GetTask(string name)
        {
            Response response = scheduler.Run("/QUERY /FO CSV /V /TN \"" + Combine(Name, name) + "\"");
            string error = response.ErrorMessage();
            if (error != null)
                throw new Exception(error);
            Task task = Task.FromCsv(response.Output);
            if (task == null)
                throw new Exception("The task '" + Combine(Name, name) + "' was not found.");
            return task;
        }

        public void DeleteTask(string name)
        {
            scheduler.Run("/DELETE /TN \"" + Combine(Name, name) + "\" /F");
        }

        internal static string Combine(string folder, string name)
        {
            return folder.TrimEnd('\\') + "\\" + name;
        }
    }
}
