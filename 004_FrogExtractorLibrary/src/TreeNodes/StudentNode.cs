/*
 * Specializes UserNode for a Student, keeping the student in the base User property with no extra
 * state.
 */
using FrogExtractorLibrary.Data.Users;

namespace FrogExtractorLibrary.TreeNodes
{
    /// <summary>
    /// StudentNode
    /// </summary>
    public class StudentNode : UserNode
    {
        public StudentNode(Student student) : base(student)
        {
        }

        /// <summary>
        /// Student
        /// </summary>
        public Student Student
        {
            // Reading Student throws InvalidCastException if User was set through the base to
            // another kind of user.
            get { return (Student)User; }                            // cast the base
            set { User = value; }
        }
    }
}
