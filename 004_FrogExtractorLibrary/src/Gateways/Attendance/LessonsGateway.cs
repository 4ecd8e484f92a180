/*
 * Abstract base for lesson attendance sources with two query modes: latest and by date range. Each
 * Has method refuses the IAmLearning endpoint and needs school.HasPep() and the matching subclass
 * check. Each Extract method runs the matching subclass query only when that check passes and
 * otherwise throws NotAvailableException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FrogExtractorLibrary.Gateways.Attendance
{
  public abstract class LessonsGateway
  {
    #region Interface
    public bool HasLatest(Settings.School school)
    {
      if (school.EndPoint == FrogExtractorLibrary.EndPoint.IAmLearning)
        return false;
      else
        return school.HasPep() && this._HasLatest();
    }
    public bool HasByDates(Settings.School school)
    {
      if (school.EndPoint == FrogExtractorLibrary.EndPoint.IAmLearning)
        return false;
      else
        return school.HasPep() && this._HasByDates();
    }

    public int TestLatest(Settings.School school)
    {
      return this._ExtractLatest(school).Count();
    }
    public int TestByDates(Settings.School school)
    {
      // Probes the last seven days up to now without the HasByDates gate. Called at 09:00 on the
      // 10th, it asks for 09:00 on the 3rd through 09:00 on the 10th, in local time.
      return this._ExtractByDates(school, DateTime.Now.AddDays(-7), DateTime.Now).Count();
    }

    protected abstract Boolean _HasLatest();
    protected abstract Boolean _HasByDates();

    public List<Data.Attendance.Lesson> ExtractLatest(Settings.School school)
    {
      if (this.HasLatest(school))
        return this._ExtractLatest(school);
      else
        throw new FrogExtractorLibrary.NotAvailableException();
    }
    /// <summary>
    /// from and to are handed to the subclass as given, with no check here that from comes first.
    /// </summary>
    public List<Data.Attendance.Lesson> ExtractByDates(Settings.School school, DateTime from, DateTime to)
    {
      if (this.HasByDates(school))
        return this._ExtractByDates(school, from, to);
      else
        throw new FrogExtractorLibrary.NotAvailableException();
    }

    protected abstract List<Data.Attendance.Lesson> _ExtractLatest(Settings.School school);
    protected abstract List<Data.Attendance.Lesson> _ExtractByDates(Settings.School school, DateTime from, DateTime to);
    #endregion
  }
}
