/*
 * Abstract base for registration attendance sources offering three things: latest registrations,
 * registrations in a date range, and attendance summaries. Latest and by-dates are refused on
 * IAmLearning and need school.HasPep() plus the subclass check. Summaries are offered only on
 * FrogOS and need just _HasSummary(). Each Extract method returns the subclass list unchanged when
 * its Has passes and otherwise throws NotAvailableException; the Test methods count without any
 * gate.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FrogExtractorLibrary.Gateways.Attendance
{
  public abstract class RegistrationsGateway
  {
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
    /// <summary>
    /// Unlike the other checks here, HasPep() is not consulted, so a FrogOS school without it can
    /// still report summaries as available.
    /// </summary>
    public bool HasSummary(Settings.School school)
    {
      if (school.EndPoint != FrogExtractorLibrary.EndPoint.FrogOS)
        return false;
      else
        return this._HasSummary();
    }

    public int TestLatest(Settings.School school)
    {
      return this._ExtractLatest(school).Count();
    }
    public int TestByDates(Settings.School school)
    {
      // Queries the same seven-day window ending now as LessonsGateway does, ignoring HasByDates.
      return this._ExtractByDates(school, DateTime.Now.AddDays(-7), DateTime.Now).Count();
    }
    public int TestSummary(Settings.School school)
    {
      return this._ExtractSummary(school).Count();
    }

    public System.Collections.Generic.List<Data.Attendance.Registration> ExtractLatest(Settings.School school)
    {
      if (this.HasLatest(school))
        return this._ExtractLatest(school);
      else
        throw new FrogExtractorLibrary.NotAvailableException();
    }
    /// <summary>
    /// from and to go to the subclass as given, with no check here on their order.
    /// </summary>
    public System.Collections.Generic.List<Data.Attendance.Registration> ExtractByDates(Settings.School school, DateTime from, DateTime to)
    {
      if (this.HasByDates(school))
        return this._ExtractByDates(school, from, to);
      else
        throw new FrogExtractorLibrary.NotAvailableException();
    }
    public System.Collections.Generic.List<Data.Attendance.Summary> ExtractSummary(Settings.School school)
    {
      if (this.HasSummary(school))
        return this._ExtractSummary(school);
      else
        throw new FrogExtractorLibrary.NotAvailableException();
    }

    protected abstract Boolean _HasLatest();
    protected abstract Boolean _HasByDates();
    protected abstract Boolean _HasSummary();
    protected abstract List<Data.Attendance.Registration> _ExtractLatest(Settings.School school);
    protected abstract List<Data.Attendance.Registration> _ExtractByDates(Settings.School school, DateTime from, DateTime to);
    protected abstract List<Data.Attendance.Summary> _ExtractSummary(Settings.School school);
  }
}
