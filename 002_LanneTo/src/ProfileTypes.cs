/*
 * Holds one profile type record: a name and type, raw byte data, sizes w and h with optional w2,
 * h2, hpC and hpR, optional AddedBy and ShowTo ids, two SteelerCompany references and a collection
 * of Profile items.
 */
using System;
using System.Collections.Generic;

namespace LanneTo
{
    public class ProfileTypes
    {
        public ProfileTypes()
        {
            // Profile starts as an empty set, so a new object can take items without a null check.
            // Both company references start null.
            this.Profile = new HashSet<Profile>();
        }
    
        public string Name { get; set; }
        public byte[] ProfileData { get; set; }
        public double w { get; set; }
        public double h { get; set; }
        public Nullable<double> w2 { get; set; }
        public Nullable<double> h2 { get; set; }
        public int ID { get; set; }
        public Nullable<double> hpC { get; set; }
        public Nullable<double> hpR { get; set; }
        public string Type { get; set; }
        public Nullable<int> AddedBy { get; set; }
        public Nullable<int> ShowTo { get; set; }
    
        public virtual SteelerCompany SteelerCompany { get; set; }
        public virtual SteelerCompany SteelerCompany1 { get; set; }
        public virtual ICollection<Profile> Profile { get; set; }
    }
}
