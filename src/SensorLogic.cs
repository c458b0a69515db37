/*
 * Runs puzzle logic on each physics step. Activation sensors are grouped, and once every sensor in
 * a group is on, that group fires a single time: it switches on its target sensors, opens and
 * closes its gates and posts its message. Deactivation sensors reset the sensors of groups that
 * have not fired yet, and they are kept switched on only while some group is partly lit. Each
 * group keeps its lit count from the last step, so sounds play only when that count rises.
 */
using UnityEngine;



public class SensorLogic : MonoBehaviour
{
  public sSensorGroup[] aSensorGroups = new sSensorGroup[1];
  public Sensor[] aDeactivationSensors = new Sensor[1];

  GameHUD mGameHUDScript;
  LAudioPool mAudioPool;

  LAudioPool.sClipID mCLIPID_sensorAllOn = new LAudioPool.sClipID();
  LAudioPool.sClipID mCLIPID_sensorOn = new LAudioPool.sClipID();
  LAudioPool.sClipID mCLIPID_sensorOff = new LAudioPool.sClipID();



  public void Start()
  {
    mGameHUDScript = GameObject.Find("GameControl").GetComponent("GameHUD") as GameHUD;
    mAudioPool     = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;

    mCLIPID_sensorAllOn.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_sensorAllOn");
    mCLIPID_sensorOn.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_sensorOn");
    mCLIPID_sensorOff.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_sensorOff");
  }



  public void FixedUpdate()
  {
    // Set when any deactivation sensor fires this step. The off sound plays once for each sensor
    // that fires.
    bool sOff = false;

    foreach (Sensor deactivationSensor in aDeactivationSensors)
    {
      if (deactivationSensor.DeactivationTriggered())
      {
        sOff = true;
        mAudioPool.Play(mCLIPID_sensorOff);
      }
    }

    bool sUncompleted = false;

    for (int i = 0; i < aSensorGroups.Length; i++)
    {
      // A group whose list holds only null entries stays complete with a sum of 0, so it fires on
      // the first step.
      bool IsGroupCompleted = true;
      int sum = 0;


      foreach (Sensor activationSensor in aSensorGroups[i].aActivationSensors)
      {
        if (activationSensor != null)
        {
          // The reset happens before the state is read, so cleared sensors already count as off in
          // this same step. Groups that have already fired keep their sensors lit.
          if (sOff && (!aSensorGroups[i].mTriggered))
            activationSensor.SetState(false);

          if (!activationSensor.GetState())
            IsGroupCompleted = false;
          else
            sum++;
        }
      }

      if ((sum > 0) && (!IsGroupCompleted))
        sUncompleted = true;

      // Sound follows a rise over last step's count. Going from 1 to 2 lit sensors plays the on
      // sound, and if the group has 2 of 2 lit it also plays the all-on sound. A drop in the count
      // plays nothing.
      if (sum > aSensorGroups[i].mSensorCount)
      {
        mAudioPool.Play(mCLIPID_sensorOn);

        if (IsGroupCompleted)
          mAudioPool.Play(mCLIPID_sensorAllOn);
      }
      aSensorGroups[i].mSensorCount = sum;



      // mTriggered makes these effects one-shot. Later steps skip this block even if the group's
      // sensors go off again.
      if ((!aSensorGroups[i].mTriggered) && IsGroupCompleted)
      {
        aSensorGroups[i].mTriggered = true;


        foreach (TargetSensor targetSensor in aSensorGroups[i].aTargetSensors)
        {
          if (targetSensor != null)
          {
            targetSensor.SetState(true);
          }
        }



        foreach (Gate gate in aSensorGroups[i].aOpenGates)
        {
          if (gate != null)
            gate.SetDoorState(true);
        }

        foreach (Gate gate in aSensorGroups[i].aCloseGates)
        {
          if (gate != null)
            gate.SetDoorState(false);
        }



        if (aSensorGroups[i].aMessage.Length > 0)
        {
          mGameHUDScript.AddMessage(aSensorGroups[i].aMessage);
        }
      }
    }


    // Deactivation sensors stay on only while at least one group has some, but not all, of its
    // sensors lit.
    foreach (Sensor deactivationSensor in aDeactivationSensors)
      deactivationSensor.SetState(sUncompleted);
  }





  [System.Serializable]
  public class sSensorGroup
  {
    public Sensor[] aActivationSensors = new Sensor[1];
    public TargetSensor[] aTargetSensors = new TargetSensor[1];
    public Gate[] aOpenGates = new Gate[1];
    public Gate[] aCloseGates = new Gate[1];
    public string aMessage;



    /// <summary>
    /// Lit count from the previous FixedUpdate, used to detect newly lit sensors.
    /// </summary>
    internal int mSensorCount;
    /// <summary>
    /// Set once the group has fired. It also protects the group's sensors from deactivation resets.
    /// </summary>
    internal bool mTriggered;
  }
}
