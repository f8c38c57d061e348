/*
 * Drives a carspeed car each physics step and shows its gear, engine RPM, wheel RPM, speed and
 * torque in five labels. FixedUpdate does nothing until pvpRaceInitStart sets isPause to true.
 * After that, each step calls CarRace and then updateLabel.
 */
using UnityEngine;

public class pvpTest : MonoBehaviour {


    public UILabel[] lbInfo;

    bool isPause = false;
    private bool _isRPMCheck = false;
    float checkTime = 0.0f;
    float _speed =0.0f;
    float _rpm = 0.0f;

    //시간 체크용.
    private float yVelocity = 0.0F;
    private float smooth = 0.01f;
    public carspeed _mcar = null;
    public float[] gearRatio; 
    public int engineTorque; 
    public int maxEnginRPM; 

    void Awake ()
    {
    }

    public void pvpRaceInitStart()
    {
        isPause = true;

    }

    public void updateLabel()
    {
        // Gear is shown one higher than CurrentGear, so gear 0 reads "Gear : 1". lbInfo needs at
        // least five entries.
        lbInfo[0].text = string.Format("Gear : {0}" ,_mcar.CurrentGear+1);
        lbInfo[1].text = string.Format("RPM : {0}" , _mcar.EngineRPM);
        lbInfo[2].text = string.Format("wheelRPM : {0}" ,_mcar.getWheelRpm);
        lbInfo[3].text = string.Format("CurrentSpeed : {0}" ,_mcar.currentSpeed);
        lbInfo[4].text = string.Format("currentTorque : {0}" ,_mcar.enginTorque);
    
        
    }


    void FixedUpdate()
    {
        if (!isPause)
            return;

        _mcar.CarRace();

        updateLabel();


        
    }



    public void ChangeGearPressTest()
    {
         int temp =_mcar.carCurrentGear;
         Debug.Log(temp);
         // Shifting stops at 4: from 3 it moves to 4, and at 4 a press has no effect.
         if(temp<4)
         {
            temp++;
            _mcar.carCurrentGear = temp ;
        }
       

   }
 
     
}
