/*
 * Contract for three staff lists: teaching, supply teachers and non-teaching. Each comes with a
 * Has check, a list getter returning Staff records and an int-returning Test method.
 */
using System.Collections.Generic;
using FrogExtractorLibrary.Data.Users;

namespace FrogExtractorLibrary.Interfaces.Users
{
    public interface IStaff
    {
        #region Methods (9) 

        // Public Methods (9) 

        bool HasTeaching();
        bool HasSupplyTeachers();
        bool HasNonTeaching();

        List<Staff> Teaching();
        List<Staff> SupplyTeachers();
        List<Staff> NonTeaching();

        int TestTeaching();
        int TestSupplyTeachers();
        int TestNonTeaching();
        #endregion Methods 
    }
}
