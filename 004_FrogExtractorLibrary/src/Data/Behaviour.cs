/*
 * Holds one behaviour record as a mutable property bag; the class is abstract, so it is used only
 * through derived types, and it adds no logic of its own. Every string field starts as an empty
 * string and every list as a new empty list, so a fresh instance returns no nulls until a caller
 * assigns one. Date is the only nullable value and starts as null, while Points starts at 0. Each
 * property reads and writes its backing field directly, with no checks or conversion.
 */
using System;
using System.Collections.Generic;

namespace FrogExtractorLibrary.Data
{
    public abstract class Behaviour
    {
        private DateTime? date;
        private int points;
        private string id = string.Empty;
        private string description = string.Empty;
        private string subjectId = string.Empty;
        private string activity = string.Empty;
        /// <summary>
        /// The list getters hand out this same instance, so adding to a returned list changes this
        /// record. The setters replace the reference outright, and assigning null makes the getter
        /// return null.
        /// </summary>
        private List<string> studentIds = new List<string>();
        private List<string> teacherIds = new List<string>();
        private List<string> behaviourTypes = new List<string>();
        /// <summary>
        /// Kept separate from studentIds; nothing here keeps the two lists the same length or in
        /// the same order.
        /// </summary>
        private List<string> studentUPNs = new List<string>();
        private string group_id = string.Empty;
        private string timetable_instance_id = string.Empty;

        /// <summary>
        /// A public constructor on an abstract class can only be reached from derived types, and it
        /// relies entirely on the field initialisers above.
        /// </summary>
        public Behaviour() { }

        /// <summary>
        /// Identifier
        /// </summary>
        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Description
        /// </summary>
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// Subject identifier
        /// </summary>
        public string SubjectId
        {
            get { return subjectId; }
            set { subjectId = value; }
        }

        /// <summary>
        /// Activity
        /// </summary>
        public string Activity
        {
            get { return activity; }
            set { activity = value; }
        }

        /// <summary>
        /// Student identifiers
        /// </summary>
        public List<string> StudentIds
        {
            get { return studentIds; }
            set { studentIds = value; }
        }

        /// <summary>
        /// Teacher identifiers
        /// </summary>
        public List<string> TeacherIds
        {
            get { return teacherIds; }
            set { teacherIds = value; }
        }

        /// <summary>
        /// Behaviour types
        /// </summary>
        public List<string> BehaviourTypes
        {
            get { return behaviourTypes; }
            set { behaviourTypes = value; }
        }

        /// <summary>
        /// Date
        /// </summary>
        public DateTime? Date
        {
            get { return date; }
            set { date = value; }
        }

        /// <summary>
        /// Points
        /// </summary>
        public int Points
        {
            get { return points; }
            set { points = value; }
        }

        /// <summary>
        /// Student UPNs
        /// </summary>
        public List<string> StudentUPNs
        {
            get { return studentUPNs; }
            set { studentUPNs = value; }
        }

        /// <summary>
        /// Group Identifier
        /// </summary>
        public string GroupId
        {
            get { return group_id; }
            set { group_id = value; }
        }

        /// <summary>
        /// Timetable Instance Identifier
        /// </summary>
        public string TimetableInstanceId
        {
            get { return timetable_instance_id; }
            set { timetable_instance_id = value; }
        }

    }
}
