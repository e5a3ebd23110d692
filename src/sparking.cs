/*
 * Spawns copies of a spark object where this object touches a car during a collision, and declares
 * a small set of named events.
 */
using System;

[Serializable]
public class sparking : UnityEngine.MonoBehaviour
{
   public UnityEngine.GameObject spark;

   virtual public void OnCollisionEnter(UnityEngine.Collision collision)
   {
      // Skips collisions with any object not named "Final_CAR", with this object's own transform,
      // or with no contact points.
      if (collision.gameObject.name == "Final_CAR" && collision.transform != this.transform && collision.contacts.Length != 0)
      {
         // Each contact gets its own unrotated spark, so a collision with three contacts creates
         // three copies.
         for (int a=0; a<collision.contacts.Length; a++) UnityEngine.Object.Instantiate(spark, collision.contacts[a].point, UnityEngine.Quaternion.identity);
      }
   }

   new virtual public void Main()
   {
   }

   public sparking() : base()
   {
   }
}

[Serializable]
public enum MyEvents
{
   CHANGE_COLOR,

   JUMP,

   /// <summary>
   /// LENGTH comes after the two events, so its value, 2, equals their count.
   /// </summary>
   LENGTH,
}
