/*
 * Abstract base for document sources. Has refuses the IAmLearning endpoint and otherwise needs
 * HasPep() and _Has(); Extract runs _Extract only when that passes.
 */
using System;

namespace FrogExtractorLibrary.Gateways.Assessment
{
  public abstract class DocumentsGateway
  {
    public bool Has(Settings.School school)
    {
      if (school.EndPoint == FrogExtractorLibrary.EndPoint.IAmLearning)
        return false;
      else
        return school.HasPep() && this._Has();
    }

    public void Extract(Settings.School school)
    {
      // When the source is unavailable, nothing happens here and no exception is raised.
      if (this.Has(school))
        this._Extract(school);      
    }

    protected abstract Boolean _Has();
    protected abstract void _Extract(Settings.School school);   
    
    public void Dialog(Settings.School school) 
    {
    }
  }
}
