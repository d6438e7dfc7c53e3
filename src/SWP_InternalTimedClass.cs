/*
 * Two plain data holders: one pairs a group id with a speed value, and the other holds a group id
 * alone.
 */
using UnityEngine;

public class SWP_InternalTimedClass {
  public int GroupID = 0;
  public float NewSpeed = 0;

  public SWP_InternalTimedClass(int _GroupID, float _NewSpeed)
  {
    GroupID = _GroupID;
    NewSpeed = _NewSpeed;
  }

}

public class SWP_InternalTimedList {
  public int GroupID = 0;

  public SWP_InternalTimedList(int _GroupID)
  {
    GroupID = _GroupID;
  }

}
