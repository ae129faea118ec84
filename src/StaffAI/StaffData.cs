/*
 * Serializable record of one staff member: name, level, experience points, the property set
 * holding their traits, their role, a gender flag and the index of the prefab used for their
 * model. The constructors cover a partial form, a fresh hire at level 1 with no experience, and a
 * full rebuild from saved values.
 */
using System;
using UnityEngine;

namespace StaffAI
{
   [Serializable]
   public class StaffData
   {
      public string StaffName;
      public int Level;
      public int Experience;
      public StaffPropertySet StaffPropertySet;
      public StaffType StaffType;
      /// <summary>
      /// StaffManager uses the male prefab arrays when this is 0 and the female ones for any other
      /// value.
      /// </summary>
      public int gender;

      /// <summary>
      /// Index into the gender's prefab array, so the same model can be spawned again after a
      /// reload.
      /// </summary>
      public int characterIndex;

      public StaffData(string staffName, int level, int experience, StaffPropertySet staffPropertySet)
      {
         StaffName = staffName;
         Level = level;
         Experience = experience;
         StaffPropertySet = staffPropertySet;
      }

      /// <summary>
      /// Fresh hire that always starts at level 1 with 0 experience; characterIndex is not a
      /// parameter, so a spawner fills it in later.
      /// </summary>
      public StaffData(string staffName, StaffPropertySet staffPropertySet, StaffType staffType, int gender)
      {
         StaffPropertySet = staffPropertySet;
         StaffName = staffName;
         StaffType = staffType;
         characterIndex = characterIndex;
         this.gender = gender;
         Level = 1;
         Experience = 0;
      }

      /// <summary>
      /// Full rebuild that takes every value as given, as LoadCleaner does from save data.
      /// </summary>
      public StaffData(string staffName, StaffPropertySet staffPropertySet, StaffType staffType, int gender, int level,
         int experience, int characterIndex)
      {
         StaffPropertySet = staffPropertySet;
         StaffName = staffName;
         StaffType = staffType;
         this.characterIndex = characterIndex;
         this.gender = gender;
         Level = level;
         Experience = experience;
      }
   }
}
