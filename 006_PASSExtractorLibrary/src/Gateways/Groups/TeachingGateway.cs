/*
 * Lists the teaching sets in use for the academic year as Teaching groups, with the first tutor as
 * teacher. A singleton serves them, and its _Extract runs one query. Id is SUBJECT_SET_ID, the
 * value that teaching memberships and lessons use as GroupId.
 */
using FrogExtractorLibrary;
using FrogExtractorLibrary.Settings;
using System;
using System.Collections.Generic;
using System.Data;

namespace PASSExtractorLibrary.Gateways.Groups
{
    public class TeachingGateway : FrogExtractorLibrary.Gateways.Groups.TeachingGateway
    {
        private static TeachingGateway instance;
        private Controller controller;

        private TeachingGateway(Controller controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// Builds the gateway on the first call; later calls reuse it and drop their argument.
        /// </summary>
        public static TeachingGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                instance = new TeachingGateway(controller);
            }
            return instance;
        }

        protected override bool _Has()
        {
            return true;
        }

        protected override List<FrogExtractorLibrary.Data.Groups.Teaching> _Extract(School school)
        {
            List<FrogExtractorLibrary.Data.Groups.Teaching> teachings = new List<FrogExtractorLibrary.Data.Groups.Teaching>();
            FrogExtractorLibrary.Data.Groups.Teaching t = null;
            // DISTINCT runs over every selected column, although only a few are read below. The
            // staff LEFT JOIN matches on both code and school. A set whose TUTOR_1_CODE has no
            // staff row in the same school is still listed, with no teacher. Two matching staff
            // rows give two groups with the same Id.
            foreach (DataRow row in ClientFactory.Instance().Build(school).RunSQL("SELECT DISTINCT SUB.TUTOR_1_CODE, SUB.CODEONLY, SUB.DESCRIPTION, SUB.SUBJECT_SET_ID, SUB.SUBJECT_CODE, SUB.SUBJECT_DESCRIPTION, SUB.SET_CODE, SUB.ROOM_CODE, SUB.ROOM_DESCRIPTION, SUB.TIMETABLE_IMPORT_CODE, SUB.NON_TEACHING, SUB.SCHOOL_SECTION, SUB.FULL_YEAR_COURSE, SUB.COURSE_START, SUB.COURSE_END, SUB.SCHOOL, SUB.TIMETABLER_SUBJECT, SUB.TIMETABLER_CLASS, SUB.TIMETABLER_BLOCK_ID, SUB.TIMETABLER_SET, SUB.SUBJECT_ORDER, SUB.EXAM_QUALIFICATION, SUB.EXAM_LEVEL, SUB.UNTIS_IMPORT_CODE, DET.STAFF_ID FROM " + school.CustomSettings["schoolcode"] + "_AC_SUBJECT_SETS  AS SUB LEFT JOIN " + school.CustomSettings["schoolcode"] + "_ST_DETAILS as DET ON DET.CODE = SUB.TUTOR_1_CODE AND DET.SCHOOL = SUB.SCHOOL WHERE SUB.ACADEMIC_YEAR =  @academicyear AND SUB.IN_USE = 'Y'").Rows)
            {
                t = new FrogExtractorLibrary.Data.Groups.Teaching();
                t.Id = row["SUBJECT_SET_ID"].ToString();
                if (row["DESCRIPTION"] != DBNull.Value) t.Name = row["DESCRIPTION"] as string;
                // Code comes from CODEONLY and SubjectId from SUBJECT_CODE. The as cast leaves
                // either one null when the column is null or not text.
                if (row["CODEONLY"] != DBNull.Value) t.Code = row["CODEONLY"] as string;
                if (row["SUBJECT_CODE"] != DBNull.Value) t.SubjectId = row["SUBJECT_CODE"] as string;
                if (row["STAFF_ID"] != DBNull.Value) t.TeacherIds.Add(row["STAFF_ID"].ToString());
                teachings.Add(t);
            }
            return teachings;
        }
    }
}
