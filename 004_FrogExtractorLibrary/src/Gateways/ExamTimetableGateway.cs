/*
 * Base for exam timetable sources. The subclass returns a raw list and a support flag, and Extract
 * adds a FrogOS end point check before keying the list by Id. Test neither checks availability nor
 * removes duplicates, so its count can exceed the size of Extract's dictionary.
 */
using FrogExtractorLibrary.Data;
using FrogExtractorLibrary.Settings;
using System.Collections.Generic;
using System.Linq;

namespace FrogExtractorLibrary.Gateways
{
    public abstract class ExamTimetableGateway
    {
        #region Validator methods
        protected abstract bool _Has();
        #endregion
        #region endpoint methods
        protected abstract List<ExamTimetable> _Extract(School school);
        #endregion

        public bool Has(School school)
        {
            return school.EndPoint == EndPoint.FrogOS && _Has();
        }

        public int Test(School school)
        {
            return _Extract(school).Count();
        }

        public Dictionary<string, ExamTimetable> Extract(School school)
        {
            if (Has(school))
            {
                return AddToDictionary(_Extract(school));
            }
            else
            {
                // Thrown when the school is not on FrogOS or the subclass reports no support.
                throw new NotAvailableException();
            }
        }

        private Dictionary<string, ExamTimetable> AddToDictionary(List<ExamTimetable> exam_timetables)
        {
            var dict = new Dictionary<string, ExamTimetable>();

            foreach (var exam_timetable in exam_timetables)
            {
                // The first entry for each Id is kept; ids [x, y, x] give two keys, holding the
                // first x.
                if (!dict.ContainsKey(exam_timetable.Id))
                {
                    dict.Add(exam_timetable.Id, exam_timetable);
                }
            }

            return dict;
        }
    }
}
