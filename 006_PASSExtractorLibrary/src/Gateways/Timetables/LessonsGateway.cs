/*
 * Lists timetabled lessons, linking each timetable row to its teaching set, room and teacher. A
 * singleton serves them, and its _Extract runs one query. PeriodId uses the
 * TIME_TABLE#DAY_NUMBER#PERIOD_NUM key shared with periods and instances, and GroupId uses the
 * SUBJECT_SET_ID of the teaching groups.
 */
using FrogExtractorLibrary;
using System.Collections.Generic;

using PASSExtractorLibrary;
using FrogExtractorLibrary.Settings;

namespace PASSExtractorLibrary.Gateways.Timetables
{
    public class LessonsGateway : FrogExtractorLibrary.Gateways.Timetables.LessonsGateway
    {
        private static LessonsGateway instance;
        private Controller controller;

        private LessonsGateway(Controller controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// Creates the gateway once; later controller arguments are ignored.
        /// </summary>
        public static LessonsGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                instance = new LessonsGateway(controller);
            }
            return instance;
        }

        protected override bool _Has()
        {
            return true;
        }

        protected override List<FrogExtractorLibrary.Data.Timetables.Lesson> _Extract(School school)
        {
            List<FrogExtractorLibrary.Data.Timetables.Lesson> lessons = new List<FrogExtractorLibrary.Data.Timetables.Lesson>();
            FrogExtractorLibrary.Data.Timetables.Lesson l = null;
            // The inner JOIN matches each timetable row to a set by subject code and set code
            // within the academic year, and drops rows with no such set. The room LEFT JOIN keeps
            // lessons without a known room.
            foreach (System.Data.DataRow r in ClientFactory.Instance().Build(school).RunSQL("SELECT DISTINCT TT.TIME_TABLE, TT.PERIOD_NUM, TT.DAY_NUMBER, RO.ROOM_ID, TT.STAFF_ID, TT.LESSON_ID, SS.SUBJECT_SET_ID FROM " + school.CustomSettings["schoolcode"] + "_AC_TIMETABLE AS TT JOIN " + school.CustomSettings["schoolcode"] + "_AC_SUBJECT_SETS AS SS ON SS.SUBJECT_CODE = TT.LESSON AND SS.CODEONLY = TT.SET_CODE AND SS.ACADEMIC_YEAR = @academicyear LEFT JOIN " + school.CustomSettings["schoolcode"] + "_AD_ROOM_DETAILS AS RO ON RO.CODE = TT.ROOM;").Rows)
            {
                l = new FrogExtractorLibrary.Data.Timetables.Lesson();
                l.Id = r["LESSON_ID"].ToString();
                l.PeriodId = r["TIME_TABLE"].ToString() + "#" + r["DAY_NUMBER"].ToString() + "#" + r["PERIOD_NUM"].ToString();
                // A missing room or staff ID becomes an empty string, and that empty staff string
                // is still added to TeacherIds.
                l.RoomId = r["ROOM_ID"].ToString();
                l.TeacherIds.Add(r["STAFF_ID"].ToString());
                l.GroupId = r["SUBJECT_SET_ID"].ToString();
                lessons.Add(l);
            }
            return lessons;
        }
    }
}
