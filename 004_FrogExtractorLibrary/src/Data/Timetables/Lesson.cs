/*
 * Describes a timetabled lesson by string ids: the group taught, the room, the period, and two
 * lists of staff ids split into teachers and non-teachers.
 */
using System;
using System.Collections.Generic;

namespace FrogExtractorLibrary.Data.Timetables
{
    public class Lesson
    {
        private String id = String.Empty;
        private String groupId = String.Empty;
        private String roomId = String.Empty;
        private String periodId = String.Empty;
        /// <summary>
        /// Both lists start empty. Their getters return the stored list itself, so callers can add
        /// ids in place, and the setters replace the whole list.
        /// </summary>
        private List<String> teacherIds = new List<string>();
        private List<String> nonTeacherIds = new List<string>();

        public Lesson()
        {
        }

        public String Id
        {
            get { return id; }
            set { id = value; }
        }

        public String GroupId
        {
            get { return groupId; }
            set { groupId = value; }
        }

        public String RoomId
        {
            get { return roomId; }
            set { roomId = value; }
        }

        public String PeriodId
        {
            get { return periodId; }
            set { periodId = value; }
        }

        public List<String> TeacherIds
        {
            get { return teacherIds; }
            set { teacherIds = value; }
        }

        public List<String> NonTeacherIds
        {
            get { return nonTeacherIds; }
            set { nonTeacherIds = value; }
        }
    }
}
