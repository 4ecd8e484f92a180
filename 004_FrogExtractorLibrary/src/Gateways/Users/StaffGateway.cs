/*
 * Collects staff records in five groups: teaching, pre-admission teaching, supply, non-teaching
 * and pre-admission non-teaching. Each public Extract method checks its Has gate and then fills a
 * fresh dictionary keyed by staff id. The internal Merge variants accept an existing dictionary
 * instead, so a caller can combine groups by passing the same dictionary through several calls.
 * Within one list the first record per id wins, while across merges the later call wins.
 */
using System.Collections.Generic;
using System.Linq;

using FrogExtractorLibrary.Settings;
using FrogExtractorLibrary.Data.Users;

namespace FrogExtractorLibrary.Gateways.Users
{
    public abstract class StaffGateway
    {
        /// <summary>
        /// Returns the separate gateway for staff photos, which applies its own Frog3-only gate.
        /// </summary>
        public abstract Photos.StaffGateway Photos();

        protected abstract bool _HasTeaching();
        protected abstract bool _HasPreAdminTeaching();
        protected abstract bool _HasSupplyTeachers();
        protected abstract bool _HasNonTeaching();
        protected abstract bool _HasPreAdminNonTeaching();

        protected abstract List<Staff> _ExtractTeaching(School school);
        protected abstract List<Staff> _ExtractPreAdminTeaching(School school);
        protected abstract List<Staff> _ExtractSupplyTeachers(School school);
        protected abstract List<Staff> _ExtractNonTeaching(School school);
        protected abstract List<Staff> _ExtractPreAdminNonTeaching(School school);

        /// <summary>
        /// Only supply teachers have an end point rule here; the other Has methods ignore the
        /// school argument.
        /// </summary>
        public bool HasTeaching(School school)
        {            
            return _HasTeaching();
        }

        public bool HasPreAdminTeaching(School school)
        {
            return _HasPreAdminTeaching();
        }

        public bool HasSupplyTeachers(School school)
        {
            // Supply teachers are offered only when the school's end point is Frog3 or FrogOS,
            // whatever the subclass reports.
            return (school.EndPoint == EndPoint.Frog3 || school.EndPoint == EndPoint.FrogOS) && _HasSupplyTeachers();
        }

        public bool HasNonTeaching(School school)
        {
            return _HasNonTeaching();
        }

        public bool HasPreAdminNonTeaching(School school)
        {
            return _HasPreAdminNonTeaching();
        }

        /// <summary>
        /// These counters call the subclass directly, so they never throw NotAvailableException.
        /// </summary>
        public int TestTeaching(School school)
        {
            return _ExtractTeaching(school).Count;
        }

        public int TestPreAdminTeaching(School school)
        {
            return _ExtractPreAdminTeaching(school).Count;
        }

        public int TestNonTeaching(School school)
        {
            return _ExtractNonTeaching(school).Count;
        }
        public int TestPreAdminNonTeaching(School school)
        {
            return _ExtractPreAdminNonTeaching(school).Count;
        }

        public int TestSupplyTeachers(School school)
        {
            return _ExtractSupplyTeachers(school).Count;
        }

        /// <summary>
        /// The raw list accessors skip every Has check and keep duplicate ids as the subclass
        /// returned them. Supply teachers have no such accessor.
        /// </summary>
        public List<Staff> TeachingStaff(School school)
        {
            return _ExtractTeaching(school);
        }

        public List<Staff> PreAdminTeachingStaff(School school)
        {
            return _ExtractPreAdminTeaching(school);
        }

        public List<Staff> NonTeachingStaff(School school)
        {
            return _ExtractNonTeaching(school);
        }

        public List<Staff> PreAdminNonTeachingStaff(School school)
        {
            return _ExtractPreAdminNonTeaching(school);
        }

        /// <summary>
        /// Mutates and returns merge_staff. Entries from extracted_staff overwrite any with the same
        /// key, so the second argument wins on a clash.
        /// </summary>
        internal Dictionary<string, Staff> MergeDictionaries(Dictionary<string, Staff> merge_staff, Dictionary<string, Staff> extracted_staff)
        {
            // ToList takes a snapshot of the pairs before any writes to merge_staff begin.
            extracted_staff.ToList().ForEach(x => merge_staff[x.Key] = x.Value);

            return merge_staff;
        }

        /// <summary>
        /// Each public Extract starts from an empty dictionary, so the merge step only removes
        /// duplicate ids. Callers can modify the result freely.
        /// </summary>
        public Dictionary<string, Staff> ExtractTeaching(School school)
        {
            if (HasTeaching(school))
            {
                return ExtractTeachingMerge(school, new Dictionary<string, Staff>());                
            }

            throw new NotAvailableException();
        }

        /// <summary>
        /// The freshly extracted records are passed as extracted_staff, so they replace any
        /// existing entry in merge_staff with the same id.
        /// </summary>
        internal Dictionary<string, Staff> ExtractTeachingMerge(School school, Dictionary<string, Staff> merge_staff)
        {
            // Duplicates inside the fresh list are removed first, keeping the earliest record. For
            // example, a list [A(id 7), B(id 7)] merged into {7: X} gives {7: A}.
            var extracted_staff = AddToDictionary(_ExtractTeaching(school));

            return MergeDictionaries(merge_staff, extracted_staff);
        }

        public Dictionary<string, Staff> ExtractPreAdminTeaching(School school)
        {
            if (HasPreAdminTeaching(school))
            {
                return ExtractPreAdminTeachingMerge(school, new Dictionary<string, Staff>());
            }

            throw new NotAvailableException();
        }

        /// <summary>
        /// Same pattern as the teaching merge. Calling it after ExtractTeachingMerge on the same
        /// dictionary lets pre-admission records replace teaching records that share an id.
        /// </summary>
        internal Dictionary<string, Staff> ExtractPreAdminTeachingMerge(School school, Dictionary<string, Staff> merge_staff)
        {
            var extracted_staff = AddToDictionary(_ExtractPreAdminTeaching(school));

            return MergeDictionaries(merge_staff, extracted_staff);
        }

        public Dictionary<string, Staff> ExtractNonTeaching(School school)
        {
            if (HasNonTeaching(school))
            {
                return ExtractNonTeachingMerge(school, new Dictionary<string, Staff>());                
            }

            throw new NotAvailableException();
        }

        internal Dictionary<string, Staff> ExtractNonTeachingMerge(School school, Dictionary<string, Staff> merge_staff)
        {
            var extracted_staff = AddToDictionary(_ExtractNonTeaching(school));

            return MergeDictionaries(merge_staff, extracted_staff);
        }

        public Dictionary<string, Staff> ExtractPreAdminNonTeaching(School school)
        {
            if (HasPreAdminNonTeaching(school))
            {
                return ExtractPreAdminNonTeachingMerge(school, new Dictionary<string, Staff>());
            }

            throw new NotAvailableException();
        }

        internal Dictionary<string, Staff> ExtractPreAdminNonTeachingMerge(School school, Dictionary<string, Staff> merge_staff)
        {
            var extracted_staff = AddToDictionary(_ExtractPreAdminNonTeaching(school));

            return MergeDictionaries(merge_staff, extracted_staff);
        }        

        public Dictionary<string, Staff> ExtractSupplyTeachers(School school)
        {
            if (HasSupplyTeachers(school))
            {
                return ExtractSupplyTeachersMerge(school, new Dictionary<string, Staff>());
            }

            throw new NotAvailableException();
        }

        /// <summary>
        /// Unlike the public ExtractSupplyTeachers, this internal merge does not check the end
        /// point gate.
        /// </summary>
        internal Dictionary<string, Staff> ExtractSupplyTeachersMerge(School school, Dictionary<string, Staff> merge_staff)
        {
            var extracted_staff = AddToDictionary(_ExtractSupplyTeachers(school));

            return MergeDictionaries(merge_staff, extracted_staff);
        }

        /// <summary>
        /// Keeps the first record for each id; an empty list gives an empty dictionary.
        /// </summary>
        private Dictionary<string, Staff> AddToDictionary(List<Staff> staffs)
        {
            var dict = new Dictionary<string, Staff>();

            foreach (var person in staffs)
            {
                if (!dict.ContainsKey(person.Id))
                {
                    dict.Add(person.Id, person);
                }
            }

            return dict;
        }
    }

}
