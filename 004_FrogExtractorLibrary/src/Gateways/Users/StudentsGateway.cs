/*
 * Collects student records in five groups: active, pre-admission, leavers, dual registration and
 * guest. The same check-then-extract pattern is used as for staff. Public Extract methods test a
 * Has gate and build a fresh id-keyed dictionary. The internal Merge variants fold a group into a
 * dictionary the caller supplies. Read-only Include flags report which optional attributes a
 * subclass includes, and Photos returns the photo gateway.
 */
using System.Collections.Generic;
using System.Linq;

using FrogExtractorLibrary.Settings;
using FrogExtractorLibrary.Data.Users;

namespace FrogExtractorLibrary.Gateways.Users
{
    public abstract class StudentsGateway
    {
        /// <summary>
        /// Nothing here assigns these flags, so each stays false unless a subclass sets it.
        /// </summary>
        protected bool include_eal;
        protected bool include_freeschoolmeals;
        protected bool include_incare;
        protected bool include_isgifted;
        protected bool include_istraveller;
        protected bool include_pupilpremium;
        protected bool include_sen;
        protected bool include_servicechildren;
        protected bool include_ethnicity;
        protected bool include_first_language;
        protected bool include_home_language;
        protected bool include_nationality;
        protected bool include_religion;

        /// <summary>
        /// The returned photo gateway has its own Frog3-only check, separate from the gates below.
        /// </summary>
        public abstract Photos.StudentsGateway Photos();

        /// <summary>
        /// Each Include property only reads its field; there are no setters, so callers cannot
        /// change the flags.
        /// </summary>
        public bool IncludeEAL
        {
            get { return include_eal; }
        }
        public bool IncludeFreeSchoolMeals
        {
            get { return include_freeschoolmeals; }
        }
        public bool IncludeInCare
        {
            get { return include_incare; }
        }
        public bool IncludeIsGifted
        {
            get { return include_isgifted; }
        }
        public bool IncludeIsTraveller
        {
            get { return include_istraveller; }
        }
        public bool IncludePupilPremium
        {
            get { return include_pupilpremium; }
        }
        public bool IncludeSEN
        {
            get { return include_sen; }
        }
        public bool IncludeServiceChildren
        {
            get { return include_servicechildren; }
        }
        public bool IncludeEthnicity
        {
            get { return include_ethnicity; }
        }
        public bool IncludeFirstLanguage
        {
            get { return include_first_language; }
        }
        public bool IncludeHomeLanguage
        {
            get { return include_home_language; }
        }
        public bool IncludeNationality
        {
            get { return include_nationality; }
        }
        public bool IncludeReligion
        {
            get { return include_religion; }
        }

        protected abstract bool _HasActive();
        protected abstract bool _HasPre();
        protected abstract bool _HasLeavers();
        protected abstract bool _HasDualReg();
        protected abstract bool _HasGuest();

        protected abstract List<Student> _ExtractActive(School school);
        protected abstract List<Student> _ExtractPre(School school);
        protected abstract List<Student> _ExtractLeavers(School school);
        protected abstract List<Student> _ExtractDualReg(School school);
        protected abstract List<Student> _ExtractGuest(School school);

        /// <summary>
        /// HasActive, HasDualReg and HasGuest ignore the school argument and only return the
        /// subclass's answer.
        /// </summary>
        public bool HasActive(School school)
        {            
            return _HasActive();
        }

        public bool HasPre(School school)
        {
            // Pre-admission pupils are offered only for end points Frog3 or FrogOS.
            return (school.EndPoint == EndPoint.Frog3 || school.EndPoint == EndPoint.FrogOS) && _HasPre();
        }

        /// <summary>
        /// Uses the same Frog3 or FrogOS rule as HasPre. With any other end point the subclass is
        /// not consulted, because &amp;&amp; stops first.
        /// </summary>
        public bool HasLeavers(School school)
        {
            return (school.EndPoint == EndPoint.Frog3 || school.EndPoint == EndPoint.FrogOS) && _HasLeavers();
        }

        public bool HasDualReg(School school)
        {
            return _HasDualReg();
        }

        public bool HasGuest(School school)
        {
            return _HasGuest();
        }

        /// <summary>
        /// Counters skip the Has gates, so TestPre or TestLeavers still call the subclass for any
        /// end point.
        /// </summary>
        public int TestActive(School school)
        {
            return _ExtractActive(school).Count;
        }

        public int TestPre(School school)
        {
            return _ExtractPre(school).Count;
        }

        public int TestLeavers(School school)
        {
            return _ExtractLeavers(school).Count;
        }

        public int TestDualReg(School school)
        {
            return _ExtractDualReg(school).Count;
        }

        public int TestGuest(School school)
        {
            return _ExtractGuest(school).Count;
        }

        /// <summary>
        /// Returns the subclass list unchanged, with no gate and no removal of duplicate ids.
        /// Active is the only group with this raw accessor.
        /// </summary>
        public List<Student> ActiveStudents(School school)
        {
            return _ExtractActive(school);
        }

        /// <summary>
        /// Writes into merge_students and returns it; on a shared key the value from
        /// extracted_students replaces the existing one.
        /// </summary>
        internal Dictionary<string, Student> MergeDictionaries(Dictionary<string, Student> merge_students, Dictionary<string, Student> extracted_students)
        {
            // Assigning through the indexer adds new keys and overwrites existing ones, so the
            // values passed in win.
            extracted_students.ToList().ForEach(x => merge_students[x.Key] = x.Value);

            return merge_students;
        }

        /// <summary>
        /// With HasActive false this throws NotAvailableException before the subclass extraction
        /// runs.
        /// </summary>
        public Dictionary<string, Student> ExtractActive(School school)
        {
            if (HasActive(school))
            {
                return ExtractActiveMerge(school, new Dictionary<string, Student>());                
            }

            throw new NotAvailableException();
        }

        /// <summary>
        /// To build a combined roster, call several Merge variants on one dictionary. For example,
        /// ExtractActiveMerge gives {5: A}, and a following ExtractDualRegMerge that returns D with
        /// id 5 leaves {5: D}. The group merged last decides which record a shared id keeps.
        /// </summary>
        internal Dictionary<string, Student> ExtractActiveMerge(School school, Dictionary<string, Student> merge_students)
        {
            var extracted_students = AddToDictionary(_ExtractActive(school));

            return MergeDictionaries(merge_students, extracted_students);
        }

        public Dictionary<string, Student> ExtractPre(School school)
        {
            if (HasPre(school))
            {
                return ExtractPreMerge(school, new Dictionary<string, Student>());
            }

            throw new NotAvailableException();
        }

        internal Dictionary<string, Student> ExtractPreMerge(School school, Dictionary<string, Student> merge_students)
        {
            var extracted_students = AddToDictionary(_ExtractPre(school));

            return MergeDictionaries(merge_students, extracted_students);
        }

        /// <summary>
        /// Throws NotAvailableException unless the end point is Frog3 or FrogOS and the subclass
        /// reports leavers.
        /// </summary>
        public Dictionary<string, Student> ExtractLeavers(School school)
        {
            if (HasLeavers(school))
            {
                return ExtractLeaversMerge(school, new Dictionary<string, Student>());
            }

            throw new NotAvailableException();
        }

        /// <summary>
        /// Unlike ExtractLeavers, this internal merge applies no end point check, so a caller must
        /// check HasLeavers first if the gate matters.
        /// </summary>
        internal Dictionary<string, Student> ExtractLeaversMerge(School school, Dictionary<string, Student> merge_students)
        {
            var extracted_students = AddToDictionary(_ExtractLeavers(school));

            return MergeDictionaries(merge_students, extracted_students);
        }

        public Dictionary<string, Student> ExtractDualReg(School school)
        {
            if (HasDualReg(school))
            {
                return ExtractDualRegMerge(school, new Dictionary<string, Student>());                
            }

            throw new NotAvailableException();
        }

        internal Dictionary<string, Student> ExtractDualRegMerge(School school, Dictionary<string, Student> merge_students)
        {
            var extracted_students = AddToDictionary(_ExtractDualReg(school));

            return MergeDictionaries(merge_students, extracted_students);
        }

        public Dictionary<string, Student> ExtractGuest(School school)
        {
            if (HasGuest(school))
            {
                return ExtractGuestMerge(school, new Dictionary<string, Student>());                
            }

            throw new NotAvailableException();
        }

        internal Dictionary<string, Student> ExtractGuestMerge(School school, Dictionary<string, Student> merge_students)
        {
            var extracted_students = AddToDictionary(_ExtractGuest(school));

            return MergeDictionaries(merge_students, extracted_students);
        }

        /// <summary>
        /// Later records with an id already seen are dropped, so the first occurrence in the
        /// subclass's list is kept.
        /// </summary>
        private Dictionary<string, Student> AddToDictionary(List<Student> students)
        {
            var dict = new Dictionary<string, Student>();
            foreach (var student in students)
            {
                if (!dict.ContainsKey(student.Id))
                {
                    dict.Add(student.Id, student);
                }
            }

            return dict;
        }
    }
}
