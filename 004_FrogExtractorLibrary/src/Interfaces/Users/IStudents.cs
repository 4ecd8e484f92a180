/*
 * Contract for five student lists split by status: Active, Pre, Leavers, DualReg and Guest. Each
 * list has a Has check, a getter returning Student records and an int-returning Test method.
 */
using System.Collections.Generic;
using FrogExtractorLibrary.Data.Users;

namespace FrogExtractorLibrary.Interfaces.Users
{
    public interface IStudents
    {
        #region Methods (15) 

        // Public Methods (15) 

        bool HasActive();
        bool HasPre();
        bool HasLeavers();
        bool HasDualReg();
        bool HasGuest();

        List<Student> Active();
        List<Student> Pre();
        List<Student> Leavers();
        List<Student> DualReg();
        List<Student> Guest();
        
        int TestActive();
        int TestPre();
        int TestLeavers();
        int TestDualReg();
        int TestGuest();
        #endregion Methods 
    }
}
