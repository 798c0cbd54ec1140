/*
 * Holds a reference to a software product that can carry the loaded SoftwareProduct, only its ID,
 * or both, and compares references by ID alone.
 */
namespace Dalsato.Sample {
  public class SoftwareProductReference {
    SoftwareProduct data;
    SoftwareProductID id;
    internal SoftwareProductReference(SoftwareProduct v){ data=v; id=v._ID; }
    internal SoftwareProductReference(SoftwareProductID i){ id=i; data=null; }
    internal SoftwareProductReference(SoftwareProductReference c){id=c.id;data=c.data;}
    internal SoftwareProduct Data { get { 
     if(data==null)
      if(id==null || ! id.IsDefined) return null;
     return data;
    } 
    // Assigning null clears the loaded data but keeps the ID; a non-null value adopts its ID when
    // none is defined, otherwise its ID must match the existing one or the assignment throws.
    set {
      if(value==null)data=null;
      else if (id==null || !id.IsDefined)  id=value._ID;
      else if(id!=value._ID) throw new System.ApplicationException("Cannot change the ID of a reference");
      data = value;
    }
    }
    internal SoftwareProductID ID { get { return id; } }
    /// <summary>
    /// A reference counts as null when its ID is missing or undefined, whatever data it holds.
    /// </summary>
    internal bool IsNullReference { get {
     if(id==null || !id.IsDefined) return true;
     else return false;
    } }

    /// <summary>
    /// Two null references are equal; otherwise equality compares IDs with the ID type's own
    /// operator and ignores loaded data.
    /// </summary>
    public static bool operator==(SoftwareProductReference a, SoftwareProductReference b)
    {
      if((object)a==null&&(object)b==null)return true;
      else if((object)a==null || (object)b==null) return false;
      else return a.ID==b.ID;
    }

    public static bool operator!=(SoftwareProductReference a, SoftwareProductReference b)
    {
      if((object)a==null&&(object)b==null)return false;
      else if((object)a==null || (object)b==null) return true;
      else return a.ID!=b.ID;
    }

    /// <summary>
    /// Hashes the ID so the hash agrees with Equals.
    /// </summary>
    public override int GetHashCode()
    {
      return ID.GetHashCode();
    }

    public override bool Equals(object obj)
    {
      if(obj!=null && obj is SoftwareProductReference && ((SoftwareProductReference)obj).ID==ID)
    return true;
      else return false;
    }

  }

}
