/*
 * Computes a racing game's car and crew numbers from the account's part levels and the loaded item
 * tables (_carItem, _crewItem, _trackItem): level-weighted totals, upgrade costs, affordability
 * and level-cap checks, durability wear and refill, and animation speeds for the player's car and
 * the AI car. Most per-part stats follow one shape: a default, plus the level capped at the part's
 * Up_Limit times a per-level increment, often scaled by a class factor from classAttribute or
 * classmaxSpeed. Upgrade costs grow as base × (1 + level^Up_MultiNum × Up_Dollar_Percent × 0.001)
 * and pass through a GameManager adjustment before the check methods compare them with GV.bigExp.
 * The durability methods change the shared car info, show or hide the pit-stop button, the pit-in
 * sprite and the gauges, and set GV.gDuraMinus to 1 or to the track's pitstop speed.
 */
using UnityEngine;

public partial class GameUI : MonoBehaviour {
		
	/// <summary>
	/// Returns the sum over ten car parts of level × Stat_Perform. Levels are not capped at
	/// Up_Limit here, unlike the stat formulas further down. Example: engineLv 3 with
	/// Engine_Stat_Perform 50 adds 150, and every other part adds its own product the same way.
	/// </summary>
	public System.Numerics.BigInteger getCarChangeValue(int id, bool b = false){
		int tLV = myAccount.instance.account.mInfo.mCarInfo.engineLv;
		// Each table value becomes a BigInteger through its string form, so its ToString must give
		// a plain integer. A fractional or grouped string makes Parse throw FormatException and
		// aborts the whole sum.
		System.Numerics.BigInteger tValue  = System.Numerics.BigInteger.Parse(_carItem.Engine_Stat_Perform.ToString());
		
		System.Numerics.BigInteger tTotal = new System.Numerics.BigInteger();
		
		// The int level is widened to BigInteger before the multiply, so the products and the
		// running total cannot overflow however large the table values are.
		tTotal = tLV*tValue;
		
		tLV = myAccount.instance.account.mInfo.mCarInfo.R_IntakeLv;
		
		tValue  = System.Numerics.BigInteger.Parse(_carItem.R_Intake_Stat_Perform.ToString());
		tTotal += tLV*tValue;
		
		tLV = myAccount.instance.account.mInfo.mCarInfo.B_IntakeLv;
		
		tValue = System.Numerics.BigInteger.Parse(_carItem.B_Intake_Stat_Perform.ToString());
		tTotal += tLV*tValue;
		
		tLV = myAccount.instance.account.mInfo.mCarInfo.RollLv;
		tValue = System.Numerics.BigInteger.Parse(_carItem.Roll_Stat_Perform.ToString());
		
		tTotal += tLV*tValue;
		
		tLV = myAccount.instance.account.mInfo.mCarInfo.RoofLv;
		
		tValue = System.Numerics.BigInteger.Parse(_carItem.Roof_Stat_Perform.ToString());		
		
		tTotal += tLV*tValue;
		
		tLV = myAccount.instance.account.mInfo.mCarInfo.TireLv;
		
		tValue = System.Numerics.BigInteger.Parse(_carItem.Tire_Stat_Perform.ToString());
		
		tTotal += tLV*tValue;
		
		tLV = myAccount.instance.account.mInfo.mCarInfo.SpoilerLv;
		
		tValue = System.Numerics.BigInteger.Parse(_carItem.Spoiler_Stat_Perform.ToString());
		
		tTotal += tLV*tValue;
		
		tLV = myAccount.instance.account.mInfo.mCarInfo.GearLv;
		
		tValue = System.Numerics.BigInteger.Parse(_carItem.Gear_Stat_Perform.ToString());
		
		tTotal += tLV*tValue;
		tLV = myAccount.instance.account.mInfo.mCarInfo.BoostLv;
		
		tValue = System.Numerics.BigInteger.Parse(_carItem.Boost_Stat_Perform.ToString());
		
		tTotal += tLV*tValue;
		
		tLV = myAccount.instance.account.mInfo.mCarInfo.BodyLv;
		
		tValue = System.Numerics.BigInteger.Parse(_carItem.Body_Stat_Perform.ToString());
		
		tTotal += tLV*tValue;
		
		return tTotal;		
	}
	
	
	/// <summary>
	/// Same level-weighted sum as getCarChangeValue, but over each part's Income_Dollar value. A
	/// part at level 0 adds nothing.
	/// </summary>
	public System.Numerics.BigInteger getCarChangeValueTest1(int id, bool b = false){
		int tLV = myAccount.instance.account.mInfo.mCarInfo.engineLv;
		System.Numerics.BigInteger tValue  = System.Numerics.BigInteger.Parse(_carItem.Engine_Income_Dollar.ToString());
		
		System.Numerics.BigInteger tTotal = new System.Numerics.BigInteger();
		
		tTotal = tLV*tValue;
		
		tLV = myAccount.instance.account.mInfo.mCarInfo.R_IntakeLv;
		
		tValue  = System.Numerics.BigInteger.Parse(_carItem.R_Intake_Income_Dollar.ToString());
		tTotal += tLV*tValue;
		
		tLV = myAccount.instance.account.mInfo.mCarInfo.B_IntakeLv;
		
		tValue = System.Numerics.BigInteger.Parse(_carItem.B_Intake_Income_Dollar.ToString());
		tTotal += tLV*tValue;
		
		tLV = myAccount.instance.account.mInfo.mCarInfo.RollLv;
		
		tValue = System.Numerics.BigInteger.Parse(_carItem.Roll_Income_Dollar.ToString());
		tTotal += tLV*tValue;
		
		tLV = myAccount.instance.account.mInfo.mCarInfo.RoofLv;
		
		tValue = System.Numerics.BigInteger.Parse(_carItem.Roof_Income_Dollar.ToString());		
		
		tTotal += tLV*tValue;
		
		tLV = myAccount.instance.account.mInfo.mCarInfo.TireLv;
		
		tValue = System.Numerics.BigInteger.Parse(_carItem.Tire_Income_Dollar.ToString());
		
		tTotal += tLV*tValue;
		
		tLV = myAccount.instance.account.mInfo.mCarInfo.SpoilerLv;
		
		tValue = System.Numerics.BigInteger.Parse(_carItem.Spoiler_Income_Dollar.ToString());
		
		tTotal += tLV*tValue;
		
		tLV = myAccount.instance.account.mInfo.mCarInfo.GearLv;
		
		tValue = System.Numerics.BigInteger.Parse(_carItem.Gear_Income_Dollar.ToString());
		
		tTotal += tLV*tValue;
		tLV = myAccount.instance.account.mInfo.mCarInfo.BoostLv;
		
		tValue = System.Numerics.BigInteger.Parse(_carItem.Boost_Income_Dollar.ToString());
		
		tTotal += tLV*tValue;
		
		tLV = myAccount.instance.account.mInfo.mCarInfo.BodyLv;
		
		tValue = System.Numerics.BigInteger.Parse(_carItem.Body_Income_Dollar.ToString());
		
		tTotal += tLV*tValue;
		
		return tTotal;		
	}

	
////////////////////// 업그레이드 할때 드는 비용
	public System.Numerics.BigInteger getCarChangeValueTest(int id, bool b = false){
		// Same level-weighted sum over each part's Up_Dollar base price. It multiplies the flat
		// base by the level and does not apply the power curve that carUpgradeExp uses for one
		// part's next cost.
		int tLV = myAccount.instance.account.mInfo.mCarInfo.engineLv;
		System.Numerics.BigInteger tValue  = System.Numerics.BigInteger.Parse(_carItem.Engine_Up_Dollar.ToString());
		
		System.Numerics.BigInteger tTotal = new System.Numerics.BigInteger();
		
		tTotal = tLV*tValue;
		
		tLV = myAccount.instance.account.mInfo.mCarInfo.R_IntakeLv;
		
		tValue  = System.Numerics.BigInteger.Parse(_carItem.R_Intake_Up_Dollar.ToString());
		tTotal += tLV*tValue;
		
		tLV = myAccount.instance.account.mInfo.mCarInfo.B_IntakeLv;
		
		tValue = System.Numerics.BigInteger.Parse(_carItem.B_Intake_Up_Dollar.ToString());
		tTotal += tLV*tValue;
		
		tLV = myAccount.instance.account.mInfo.mCarInfo.RollLv;
		
		tValue = System.Numerics.BigInteger.Parse(_carItem.Roll_Up_Dollar.ToString());
		tTotal += tLV*tValue;
		
		tLV = myAccount.instance.account.mInfo.mCarInfo.RoofLv;
		
		tValue = System.Numerics.BigInteger.Parse(_carItem.Roof_Up_Dollar.ToString());		
		
		tTotal += tLV*tValue;
		
		tLV = myAccount.instance.account.mInfo.mCarInfo.TireLv;
		
		tValue = System.Numerics.BigInteger.Parse(_carItem.Tire_Up_Dollar.ToString());
		
		tTotal += tLV*tValue;
		
		tLV = myAccount.instance.account.mInfo.mCarInfo.SpoilerLv;
		
		tValue = System.Numerics.BigInteger.Parse(_carItem.Spoiler_Up_Dollar.ToString());
		
		tTotal += tLV*tValue;
		
		tLV = myAccount.instance.account.mInfo.mCarInfo.GearLv;
		
		tValue = System.Numerics.BigInteger.Parse(_carItem.Gear_Up_Dollar.ToString());
		
		tTotal += tLV*tValue;
		tLV = myAccount.instance.account.mInfo.mCarInfo.BoostLv;
		
		tValue = System.Numerics.BigInteger.Parse(_carItem.Boost_Up_Dollar.ToString());
		
		tTotal += tLV*tValue;
		
		tLV = myAccount.instance.account.mInfo.mCarInfo.BodyLv;
		
		tValue = System.Numerics.BigInteger.Parse(_carItem.Body_Up_Dollar.ToString());
		
		tTotal += tLV*tValue;
		
		return tTotal;		
	}
	
	/// <summary>
	/// Refreshes the durability display from the stored value and changes that value only to clamp
	/// a negative one to 0. At 0 or below it shows the pit-stop button and the pit-in sprite and
	/// plays the pit sound; otherwise it hides both.
	/// </summary>
	public void InitDurability(){
		
		int tMAX = 0;
		if(myAccount.instance.account.mInfo.mCarInfo.mDurability <=0){
			myAccount.instance.account.mInfo.mCarInfo.mDurability =0;
			
			rightBtn.transform.Find("Btns_PitStop").gameObject.SetActive(true);
			
			raceCarInfo.transform.GetChild(0).GetChild(0).Find("Sprite_Pitin").gameObject.SetActive(true);
			
			MonoSingleton<AccountManager>.instance._audio.OnPitSound();
		}
		else{
			rightBtn.transform.Find("Btns_PitStop").gameObject.SetActive(false);
			
			raceCarInfo.transform.GetChild(0).GetChild(0).Find("Sprite_Pitin").gameObject.SetActive(false);
		}
		
		// The gauge maximum is Roll_Stat_Default plus the Roll level, capped at Roll_Up_Limit,
		// times Roll_Stat_Plus. Unlike carDurability, no class factor is applied here. Example:
		// default 100, plus 10, limit 20 and RollLv 25 give 100 + 20 × 10 = 300.
		int tIni = myAccount.instance.account.mInfo.mCarInfo.RollLv;
		
		if( myAccount.instance.account.mInfo.mCarInfo.RollLv > _carItem.Roll_Up_Limit){
			tMAX = _carItem.Roll_Stat_Default + _carItem.Roll_Up_Limit * _carItem.Roll_Stat_Plus;//Roll_Stat_Plus	
			tIni = tMAX;
		}
		else{
			tMAX = _carItem.Roll_Stat_Default + myAccount.instance.account.mInfo.mCarInfo.RollLv * _carItem.Roll_Stat_Plus;//Roll_Stat_Plus	
			tIni = tMAX;
		}
		
		// The left-side gauge sprite is looked up once through the hierarchy and cached in
		// durabilityGage, so later calls skip the Find chain. If a named child is missing, Find
		// returns null and the chain throws NullReferenceException.
		if(durabilityGage ==null)
			durabilityGage =leftBtn.transform.Find("BTN_CarChange").Find("Gage_Durability").Find("Up").GetComponent<UISprite>() ;
		
		// The fill is durability over the maximum, e.g. 150 / 300 = 0.5. Because this is float
		// division, a maximum of 0 gives Infinity or NaN instead of throwing.
		float tGage = (float)myAccount.instance.account.mInfo.mCarInfo.mDurability /(float)tIni;
		
		durabilityGage.fillAmount = tGage;
		
		// An empty gauge switches GV.gDuraMinus to the track's MyCar_Pitstop_Speed; any positive
		// fill resets it to 1.
		if(tGage <= 0){
			
			GV.gDuraMinus = _trackItem.MyCar_Pitstop_Speed;
		}
		else{
			GV.gDuraMinus= 1;
		}
		
		
		
		
		// The race-view gauge gets the same fill. It is looked up again on every call rather than
		// cached.
		UISprite tGage2 = raceCarInfo.transform.GetChild(0).GetChild(0).Find("Gage_Durability").Find("Up").GetComponent<UISprite>();
		
		tGage2.fillAmount = tGage;
	}
	
	/// <summary>
	/// With b true, refills durability to the Roll-based maximum and sets both gauges to full. With
	/// b false, applies one round of Body-based wear, unless the game is in the PITIN state, and
	/// then updates the pit indicators and gauges.
	/// </summary>
	public void carDurability(bool b){
		
		int tMAX = 0;
		
		// The class factor scales only the per-level increment, and (int) truncates each product:
		// Roll_Stat_Plus 7 with a factor of 1.5 gives 10, not 10.5.
		float tClassEff = classAttribute();
		int tDuraMinus = 0;
		
		if(b) {
			
			// In the refill path, durability is set to the same capped maximum that the wear path
			// computes as its divisor, so a refill with no wear afterward reads as a fill of 1.
			if( myAccount.instance.account.mInfo.mCarInfo.RollLv > _carItem.Roll_Up_Limit ){
				tDuraMinus = _carItem.Roll_Stat_Default + _carItem.Roll_Up_Limit * (int)(_carItem.Roll_Stat_Plus*tClassEff);//Roll_Stat_Plus
				myAccount.instance.account.mInfo.mCarInfo.mDurability =  tDuraMinus;
				tMAX = tDuraMinus;
			}
			else{
				tDuraMinus = _carItem.Roll_Stat_Default+ myAccount.instance.account.mInfo.mCarInfo.RollLv * (int)(_carItem.Roll_Stat_Plus*tClassEff);//Roll_Stat_Plus
				myAccount.instance.account.mInfo.mCarInfo.mDurability =  tDuraMinus;
				tMAX = tDuraMinus;
			}
	
			// The refill hides the pit-stop button and the pit-in sprite without first checking
			// whether they are active.
			rightBtn.transform.Find("Btns_PitStop").gameObject.SetActive(false);
			raceCarInfo.transform.GetChild(0).GetChild(0).Find("Sprite_Pitin").gameObject.SetActive(false);

			
			if(durabilityGage ==null)
				durabilityGage =leftBtn.transform.Find("BTN_CarChange").Find("Gage_Durability").Find("Up").GetComponent<UISprite>() ;
			
			durabilityGage.fillAmount =1;
			
			GV.gDuraMinus = 1;
			
			UISprite tGage2 = raceCarInfo.transform.GetChild(0).GetChild(0).Find("Gage_Durability").Find("Up").GetComponent<UISprite>();
		
			tGage2.fillAmount =1;
		}
		else{
			
			// While pitting in, the wear path does nothing at all: no wear is applied and the
			// gauges stay as they are.
			if(GameManager.instance.mGameState == GameManager.GAMESTATE.PITIN)
				return;
			
			// Wear per call is Body_Stat_Default plus the capped Body level times the truncated,
			// scaled increment, then raised by the track's Durability_Add percent, also truncated.
			// Example: default 5, BodyLv 10, plus 2 and factor 1.5 give 5 + 10 × 3 = 35; a
			// Durability_Add of 20 adds (int)7.0 = 7, for 42 in all.
			if( myAccount.instance.account.mInfo.mCarInfo.BodyLv > _carItem.Body_Up_Limit){
				
				tDuraMinus = _carItem.Body_Stat_Default + _carItem.Body_Up_Limit * (int)(_carItem.Body_Stat_Plus*tClassEff);
				tDuraMinus += (int)( tDuraMinus * _trackItem.Durability_Add * 0.01f );
				// A nonzero entry at index 0 or 4 of GV.buyedItem skips the subtraction, but the
				// indicators and gauges below still refresh.
				if(GV.buyedItem[0]!= 0 || GV.buyedItem[4]!= 0){
				}
				else{
					myAccount.instance.account.mInfo.mCarInfo.mDurability -=  tDuraMinus;
				}
					
			}
			else{
				
				tDuraMinus = _carItem.Body_Stat_Default + myAccount.instance.account.mInfo.mCarInfo.BodyLv *(int)(_carItem.Body_Stat_Plus*tClassEff);
				
				tDuraMinus += (int)( tDuraMinus * _trackItem.Durability_Add * 0.01f );
				
				if(GV.buyedItem[0]!= 0 || GV.buyedItem[4]!= 0){
				}
				else{
					myAccount.instance.account.mInfo.mCarInfo.mDurability -=  tDuraMinus;
				}
			}
			// Wear can push durability below zero, so it is clamped to 0 here. The pit sound then
			// plays on each wear call made while the car is empty.
			if(myAccount.instance.account.mInfo.mCarInfo.mDurability <=0){
				myAccount.instance.account.mInfo.mCarInfo.mDurability =0;
				rightBtn.transform.Find("Btns_PitStop").gameObject.SetActive(true);
				MonoSingleton<AccountManager>.instance._audio.OnPitSound();
				// The pit-in sprite is shown only while the race info panel is active. The hide
				// branch below checks the sprite's own active flag instead.
				if(raceCarInfo.activeSelf)
					raceCarInfo.transform.GetChild(0).GetChild(0).Find("Sprite_Pitin").gameObject.SetActive(true);
			}
			else{
				if(rightBtn.transform.Find("Btns_PitStop").gameObject.activeSelf)
					rightBtn.transform.Find("Btns_PitStop").gameObject.SetActive(false);
				if(raceCarInfo.transform.GetChild(0).GetChild(0).Find("Sprite_Pitin").gameObject.activeSelf)
					raceCarInfo.transform.GetChild(0).GetChild(0).Find("Sprite_Pitin").gameObject.SetActive(false);
			}
			
			// The maximum is worked out again from the Roll stats with the class factor, matching
			// the value the b true branch refills to.
			if(myAccount.instance.account.mInfo.mCarInfo.RollLv > _carItem.Roll_Up_Limit){
				tDuraMinus = _carItem.Roll_Stat_Default + _carItem.Roll_Up_Limit * (int)(_carItem.Roll_Stat_Plus*tClassEff);//Roll_Stat_Plus	
				tMAX = tDuraMinus;
			}
			else{
				tDuraMinus = _carItem.Roll_Stat_Default + myAccount.instance.account.mInfo.mCarInfo.RollLv * (int)(_carItem.Roll_Stat_Plus*tClassEff);//Roll_Stat_Plus	
				tMAX = tDuraMinus;
			}
			
			if(durabilityGage ==null)
				durabilityGage =leftBtn.transform.Find("BTN_CarChange").Find("Gage_Durability").Find("Up").GetComponent<UISprite>() ;
			
			
			// Example: durability 42 against a maximum of 300 gives a fill of 0.14.
			float tGage = (float)myAccount.instance.account.mInfo.mCarInfo.mDurability /(float)tMAX;
			
			durabilityGage.fillAmount =tGage;
			if(tGage <= 0){
				GV.gDuraMinus = _trackItem.MyCar_Pitstop_Speed;
			}
			else{
				GV.gDuraMinus= 1;
			}
			// The race gauge is updated only while its panel is active; InitDurability updates it
			// without that check.
			if(raceCarInfo.activeSelf){
				UISprite tGageRace = raceCarInfo.transform.GetChild(0).GetChild(0).Find("Gage_Durability").Find("Up").GetComponent<UISprite>();
		
				tGageRace.fillAmount =tGage;
			}
		}

	}
	
	/// <summary>
	/// Roof-based base speed: Roof_Stat_Default × 0.001, plus the level capped at Roof_Up_Limit
	/// times Roof_Stat_Plus × 0.001 × the class factor. Example: default 500, plus 20, RoofLv 10
	/// and factor 1.0 give 0.5 + 0.2 = 0.7.
	/// </summary>
	public float initAnispeed(){
		
		float speed =0; 
		
		float tClassEff = classAttribute();
		if(myAccount.instance.account.mInfo.mCarInfo.RoofLv > _carItem.Roof_Up_Limit){
			speed  = _carItem.Roof_Stat_Default* 0.001f + _carItem.Roof_Up_Limit * _carItem.Roof_Stat_Plus *0.001f * tClassEff;
		}
		else{
			speed  = _carItem.Roof_Stat_Default* 0.001f + myAccount.instance.account.mInfo.mCarInfo.RoofLv * _carItem.Roof_Stat_Plus *0.001f * tClassEff;
		}
		
		return speed;
	}
	/// <summary>
	/// Same formula on the Tire stats, giving a float in table units × 0.001.
	/// </summary>
	public float getTireDelay(){
		
		float speed =0; 
		
		float tClassEff = classAttribute();
		if(myAccount.instance.account.mInfo.mCarInfo.TireLv > _carItem.Tire_Up_Limit){
			speed  = _carItem.Tire_Stat_Default* 0.001f + _carItem.Tire_Up_Limit * _carItem.Tire_Stat_Plus *0.001f * tClassEff;
		}
		else{
			speed  = _carItem.Tire_Stat_Default* 0.001f + myAccount.instance.account.mInfo.mCarInfo.TireLv * _carItem.Tire_Stat_Plus *0.001f * tClassEff;
		}
		
		return speed;		
	}
	/// <summary>
	/// Engine-based maximum that uses classmaxSpeed rather than classAttribute. The factor is
	/// applied twice, once to the level term and again to the whole sum, so the level term scales
	/// by its square. Example: default 1000, plus 50, engineLv 10 and factor 1.2 give (1.0 + 0.6) ×
	/// 1.2 = 1.92.
	/// </summary>
	public float getMaxAnimation(){
		
		float speed =0; 
		
		float tClassEff = classmaxSpeed();
		if(myAccount.instance.account.mInfo.mCarInfo.engineLv > _carItem.Engine_Up_Limit){
			speed  = _carItem.Engine_Stat_Default* 0.001f + _carItem.Engine_Up_Limit * _carItem.Engine_Stat_Plus *0.001f * tClassEff;
			speed = speed* tClassEff;
		}
		else{
			speed  = _carItem.Engine_Stat_Default* 0.001f + myAccount.instance.account.mInfo.mCarInfo.engineLv * _carItem.Engine_Stat_Plus *0.001f * tClassEff;
			speed = speed* tClassEff;
		}
		return speed;
	}
	/// <summary>
	/// R_Intake version of the same shape, with classAttribute applied to the level term and again
	/// to the total.
	/// </summary>
	public float getMaxDeltaAnimation(){
		
		float speed =0; 
		
		float tClassEff = classAttribute();
		if(myAccount.instance.account.mInfo.mCarInfo.R_IntakeLv > _carItem.R_Intake_Up_Limit){
			speed  = _carItem.R_Intake_Stat_Default* 0.001f + _carItem.R_Intake_Up_Limit * _carItem.R_Intake_Stat_Plus *0.001f * tClassEff;
			speed = speed* tClassEff;
		}
		else{
			speed  = _carItem.R_Intake_Stat_Default* 0.001f + myAccount.instance.account.mInfo.mCarInfo.R_IntakeLv * _carItem.R_Intake_Stat_Plus *0.001f * tClassEff;
			speed = speed* tClassEff;
		}
		return speed;
	}
	
	/// <summary>
	/// Returns exactly the initAnispeed value, so a change to the Roof formula affects both.
	/// </summary>
	public float getMinAnimation(){
		
		float speed = initAnispeed();
		return speed;
	}
	/// <summary>
	/// B_Intake version of the double-scaled formula used by getMaxDeltaAnimation.
	/// </summary>
	public float getMinDeltaAnimation(){
		
		float speed =0; 
		
		float tClassEff = classAttribute();
		if(myAccount.instance.account.mInfo.mCarInfo.B_IntakeLv > _carItem.B_Intake_Up_Limit){
			speed  = _carItem.B_Intake_Stat_Default* 0.001f + _carItem.B_Intake_Up_Limit * _carItem.B_Intake_Stat_Plus *0.001f * tClassEff;
			speed = speed* tClassEff;
		}
		else{
			speed  = _carItem.B_Intake_Stat_Default* 0.001f + myAccount.instance.account.mInfo.mCarInfo.B_IntakeLv * _carItem.B_Intake_Stat_Plus *0.001f * tClassEff;
			speed = speed* tClassEff;
		}
		return speed;
	}
		
	/// <summary>
	/// AI base speed is the track's Speed_Min scaled by 0.001. It does not depend on any count,
	/// unlike getAIMinAnimation.
	/// </summary>
	public float initAIAnispeed(){
        float speed = _trackItem.Speed_Min*0.001f;
		 return speed;
	}
	/////////속도 변하는 값
	public float increaseAIDelta(int mCnt){
		
		// The result is the track's Speed_Add for every mCnt.
		float value = 0;
		
		value = _trackItem.Speed_Add*mCnt;
				
		return _trackItem.Speed_Add;
	}
	
	/// <summary>
	/// AI maximum speed grows linearly with mCnt, which is capped above at Rotation_Num: Speed_Max
	/// × (1 + Speed_Add × mCnt) × 0.001. Example: Speed_Max 2000, Speed_Add 0.05 and mCnt 3 give
	/// 2300 × 0.001 = 2.3. Only the upper bound is clamped, so a negative mCnt lowers the result.
	/// </summary>
	public float getAIMaxAnimation(int mCnt){
		if( mCnt > _trackItem.Rotation_Num){
			mCnt =_trackItem.Rotation_Num;
		}
		float speed =0; 

		speed = _trackItem.Speed_Max + _trackItem.Speed_Max*_trackItem.Speed_Add* mCnt;
		return speed* 0.001f;
	}
	/// <summary>
	/// Same linear growth applied to Speed_Accel, with the same cap on mCnt.
	/// </summary>
	public float getAIMaxDeltaAnimation(int mCnt){
		if( mCnt > _trackItem.Rotation_Num){
			mCnt =_trackItem.Rotation_Num;
		}
		
		float speed =0; 
		float value = 0;
		
		value = _trackItem.Speed_Add*mCnt;
		
		speed = _trackItem.Speed_Accel + _trackItem.Speed_Accel*_trackItem.Speed_Add* mCnt;
		return speed* 0.001f;
	}
	
	/// <summary>
	/// Same linear growth applied to Speed_Min; at mCnt 0 it equals initAIAnispeed.
	/// </summary>
	public float getAIMinAnimation(int mCnt){
		if( mCnt > _trackItem.Rotation_Num){
			mCnt =_trackItem.Rotation_Num;
		}
		
		float speed =0; 
		float value = 0;
		
		value = _trackItem.Speed_Add*mCnt;
		
		speed = _trackItem.Speed_Min + _trackItem.Speed_Min*_trackItem.Speed_Add* mCnt;
		return speed* 0.001f;
	}
	/// <summary>
	/// Deceleration shrinks as mCnt grows: Speed_Decel × (1 − Speed_Add × mCnt), floored at 0.
	/// Example: Decel 500, Add 0.1 and Rotation_Num 10 with mCnt 12, clamped to 10, give 500 − 500
	/// = 0.
	/// </summary>
	public float getAIMinDeltaAnimation(int mCnt){
		if( mCnt > _trackItem.Rotation_Num){
			mCnt =_trackItem.Rotation_Num;
		}
		
		float speed =0; 
		float value = 0;
		
		value = _trackItem.Speed_Add*mCnt;
		
		speed = _trackItem.Speed_Decel - _trackItem.Speed_Decel*_trackItem.Speed_Add* mCnt;
		
		if(speed <= 0){
			speed = 0;
		}
		return speed* 0.001f;
	}
	
	/// <summary>
	/// Next-level cost for the crew member chosen by index 0 to 4 (chief, driver, tire, jack, gas).
	/// Any other index leaves both the base and the level at 0, so the decimal path yields 0 before
	/// the GameManager adjustment.
	/// </summary>
	public System.Numerics.BigInteger crewUpgradeExp(int index){
		System.Numerics.BigInteger value;
	
		double mTemp = 0;
		int mLv= 0;
		double mDex = 0;
		
		decimal sMAN= new decimal(0);
		int multiNum = _crewItem.Up_MultiNum;
		double dollarPercent = _crewItem.Up_Dollar_Percent;
	
		switch(index){
		case 0:
				sMAN = _crewItem.Chief_Up_Dollar ;
				value= System.Numerics.BigInteger.Parse(sMAN.ToString());
				mLv = myAccount.instance.account.mInfo.mCrewInfo.chiefLv;
			break;
		case 1:
				sMAN = _crewItem.Driver_Up_Dollar ;
				value= System.Numerics.BigInteger.Parse(sMAN.ToString());
				mLv = myAccount.instance.account.mInfo.mCrewInfo.driverLv;
			break;
		case 2:
				sMAN = _crewItem.Tire_Up_Dollar;
				value= System.Numerics.BigInteger.Parse(sMAN.ToString());
				mLv = myAccount.instance.account.mInfo.mCrewInfo.tireLv;
			break;
		case 3:
				sMAN = _crewItem.Jack_Up_Dollar ;
				value= System.Numerics.BigInteger.Parse(sMAN.ToString());
				mLv = myAccount.instance.account.mInfo.mCrewInfo.jackLv;
			break;
		case 4:
				sMAN = _crewItem.Gas_Up_Dollar ;
				value= System.Numerics.BigInteger.Parse(sMAN.ToString());
				mLv = myAccount.instance.account.mInfo.mCrewInfo.gasLv;
			break;
		}
		
		// The growth multiplier is level^Up_MultiNum × Up_Dollar_Percent × 0.001, computed in
		// float. Example: level 5, Up_MultiNum 2 and Up_Dollar_Percent 40 give 25 × 40 × 0.001 =
		// 1.0, so a base of 100 becomes 200.
		mDex = ((float)Mathf.Pow((float)mLv, multiNum)*dollarPercent*0.001f);
		decimal temp = new decimal(0);
		
		System.Numerics.BigInteger mExp = 0;
		try{
			// A negative product is floored at 0. Decimal Math.Round rounds halves to even (2.5
			// becomes 2, 3.5 becomes 4), giving a whole number before it is parsed into
			// BigInteger.
			temp = sMAN* (new decimal(1)+(decimal)mDex);
			if(temp <= new decimal(0)){
				temp =(new decimal(0));
			}
			temp =System.Math.Round(temp);

			mExp = System.Numerics.BigInteger.Parse(temp.ToString());
		}
		catch(System.Exception ex){
			decimal test = (decimal)mDex;
			test = System.Math.Round(test);
			System.Numerics.BigInteger val = System.Numerics.BigInteger.Parse( sMAN.ToString());
			System.Numerics.BigInteger val2 = System.Numerics.BigInteger.Parse( test.ToString());
			mExp = val + val*val2 ;
		}
		
		// The raw cost passes through GameManager's adjustment with the code 4140 before it is
		// returned.
		mExp = MonoSingleton<GameManager>.instance.getMaterialMinusAbility4140(mExp,4140);
		return mExp;
	}
	
	/// <summary>
	/// Next-level cost for one car part, indexed 0 to 9 in the order engine, R_Intake, B_Intake,
	/// body, roll, roof, tire, spoiler, boost, gear. carUpgradLevelCheck and carUpgradGageCheck
	/// share this order, which differs from the summing order in getCarChangeValue. The cost curve
	/// is the crew one, fed with the car table's Up_MultiNum and Up_Dollar_Percent.
	/// </summary>
	public System.Numerics.BigInteger carUpgradeExp(int index){
		
		System.Numerics.BigInteger value;
		
		double mTemp = 0;
		int mLv= 0;
		double mDex = 0;
		
		decimal sMAN= new decimal(0);
		double minPiece = _carItem.Up_Dollar_Percent;
		int minPow = _carItem.Up_MultiNum;
		switch(index){
		case 0:
				sMAN = _carItem.Engine_Up_Dollar;
				mLv = myAccount.instance.account.mInfo.mCarInfo.engineLv;
			break;
		case 1:
				sMAN = _carItem.R_Intake_Up_Dollar ;
				mLv = myAccount.instance.account.mInfo.mCarInfo.R_IntakeLv;
			break;
		case 2:
				sMAN = _carItem.B_Intake_Up_Dollar ;
				mLv = myAccount.instance.account.mInfo.mCarInfo.B_IntakeLv;
			break;
		case 3:
				sMAN = _carItem.Body_Up_Dollar ;
				mLv = myAccount.instance.account.mInfo.mCarInfo.BodyLv;
			break;
		case 4:
				sMAN = _carItem.Roll_Up_Dollar ;
				mLv = myAccount.instance.account.mInfo.mCarInfo.RollLv;
			break;
		case 5:
				sMAN = _carItem.Roof_Up_Dollar ;
				mLv = myAccount.instance.account.mInfo.mCarInfo.RoofLv;
			break;
		// Case 7 below is the spoiler part.
		case 6:
				sMAN = _carItem.Tire_Up_Dollar ;
				mLv = myAccount.instance.account.mInfo.mCarInfo.TireLv;
			break;
		case 7:
				sMAN = _carItem.Spoiler_Up_Dollar ;
				mLv = myAccount.instance.account.mInfo.mCarInfo.SpoilerLv;
			break;
		case 8:
				sMAN = _carItem.Boost_Up_Dollar ;
				mLv = myAccount.instance.account.mInfo.mCarInfo.BoostLv;
			break;
		case 9:
				sMAN = _carItem.Gear_Up_Dollar ;
				mLv = myAccount.instance.account.mInfo.mCarInfo.GearLv;
			break;
		}
		
		// Parsing the base throws FormatException if its string form has a fractional part, before
		// any cost is worked out.
		value= System.Numerics.BigInteger.Parse(sMAN.ToString());
		
		mDex = ( (float)Mathf.Pow((float)mLv,minPow)*minPiece*0.001f);
		decimal temp = new decimal(0);
		
		System.Numerics.BigInteger mExp = 0;
		try{
			temp = sMAN* (new decimal(1)+(decimal)mDex);
			if(temp <= new decimal(0)){
				temp =(new decimal(0));
			}
			temp =System.Math.Round(temp);

			mExp = System.Numerics.BigInteger.Parse(temp.ToString());
		}
		catch(System.Exception ex){
			decimal test = (decimal)mDex;
			test = System.Math.Round(test);
			System.Numerics.BigInteger val = System.Numerics.BigInteger.Parse( sMAN.ToString());
			System.Numerics.BigInteger val2 = System.Numerics.BigInteger.Parse( test.ToString());
			mExp = val + val*val2 ;
		}
		// The cost is adjusted with the code 4135 through GameManager. A result of 0, including
		// the one from an unknown index, is then raised to 1, so a car part's cost is never
		// reported as 0.
		mExp = MonoSingleton<GameManager>.instance.getMaterialMinusAbility4135(mExp,4135);
		
		
		if(mExp == 0){
			return new System.Numerics.BigInteger(1.0f);
		}

		return mExp;
	}
	
	
	/// <summary>
	/// The crew upgrade counts as affordable when GV.bigExp minus the crew cost is not negative, so
	/// holding exactly the cost is enough. The level limit is not checked here;
	/// crewUpgradLevelCheck does that separately.
	/// </summary>
	public bool crewUpgradCheck(int index){
		
		System.Numerics.BigInteger amount = crewUpgradeExp(index);
		
		System.Numerics.BigInteger gold = GV.bigExp;
		System.Numerics.BigInteger temp = gold - amount;
		if(temp <0){
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// True while the level is below the crew member's limit. Reaching or passing the limit, or an
	/// index outside 0 to 4, returns false.
	/// </summary>
	public bool crewUpgradLevelCheck(int index){
		
		int limit = 0;
		int level = 0;
		bool irans =false;
		switch(index){
		case 0:
			limit = _crewItem.Chief_Up_Limint;
			level = myAccount.instance.account.mInfo.mCrewInfo.chiefLv;
			if(limit <= level){
				irans =false;	
			}
			else{
				irans = true;
			}
			break;
		case 1:
			limit = _crewItem.Driver_Up_Limint;
			level = myAccount.instance.account.mInfo.mCrewInfo.driverLv;
			if(limit <= level){
				irans =false;	
			}
			else{
				irans = true;
			}
			break;
		case 2:
			limit = _crewItem.Tire_Up_Limint;
			level = myAccount.instance.account.mInfo.mCrewInfo.tireLv;
			if(limit <= level){
				irans =false;	
			}
			else{
				irans = true;
			}
			break;
		case 3:
			limit = _crewItem.Jack_Up_Limint;
			level = myAccount.instance.account.mInfo.mCrewInfo.jackLv;
			if(limit <= level){
				irans =false;	
			}
			else{
				irans = true;
			}
			break;
		case 4:
			limit = _crewItem.Gas_Up_Limint;
			level = myAccount.instance.account.mInfo.mCrewInfo.gasLv;
			if(limit <= level){
				irans =false;	
			}
			else{
				irans = true;
			}
			break;
		}
		return irans;
	}
	
	/// <summary>
	/// True while the part's level is below its Up_Limit, using the index order of carUpgradeExp.
	/// Unknown indexes return false.
	/// </summary>
	public bool carUpgradLevelCheck(int index){
		
		int limit = 0;
		int level = 0;
		bool irans =false;
		switch(index){
		case 0:
			limit = _carItem.Engine_Up_Limit;
			level = myAccount.instance.account.mInfo.mCarInfo.engineLv;
			if(limit <= level){
				irans =false;	
			}
			else{
				irans = true;
			}
			break;
		case 1:
			limit = _carItem.R_Intake_Up_Limit;
			level = myAccount.instance.account.mInfo.mCarInfo.R_IntakeLv;
			if(limit <= level){
				irans =false;	
			}
			else{
				irans = true;
			}
			break;
		case 2:
			limit = _carItem.B_Intake_Up_Limit;
			level = myAccount.instance.account.mInfo.mCarInfo.B_IntakeLv;
			if(limit <= level){
				irans =false;	
			}
			else{
				irans = true;
			}
			break;
		case 3:
			limit = _carItem.Body_Up_Limit;
			level = myAccount.instance.account.mInfo.mCarInfo.BodyLv;
			if(limit <= level){
				irans =false;	
			}
			else{
				irans = true;
			}
			break;
		case 4:
			limit = _carItem.Roll_Up_Limit;
			level = myAccount.instance.account.mInfo.mCarInfo.RollLv;
			if(limit <= level){
				irans =false;	
			}
			else{
				irans = true;
			}
			break;
		case 5:
			limit = _carItem.Roof_Up_Limit;
			level = myAccount.instance.account.mInfo.mCarInfo.RoofLv;
			if(limit <= level){
				irans =false;	
			}
			else{
				irans = true;
			}
			break;
		case 6:
			limit = _carItem.Tire_Up_Limit;
			level = myAccount.instance.account.mInfo.mCarInfo.TireLv;
			if(limit <= level){
				irans =false;	
			}
			else{
				irans = true;
			}
			break;
		case 7:
			limit = _carItem.Spoiler_Up_Limit;
			level = myAccount.instance.account.mInfo.mCarInfo.SpoilerLv;
			if(limit <= level){
				irans =false;	
			}
			else{
				irans = true;
			}
			break;
		case 8:
			limit = _carItem.Boost_Up_Limit;
			level = myAccount.instance.account.mInfo.mCarInfo.BoostLv;
			if(limit <= level){
				irans =false;	
			}
			else{
				irans = true;
			}
			break;
		case 9:
			limit = _carItem.Gear_Up_Limit;
			level = myAccount.instance.account.mInfo.mCarInfo.GearLv;
			if(limit <= level){
				irans =false;	
			}
			else{
				irans = true;
			}
			break;
		}
		return irans;
	}
	
	/// <summary>
	/// Same affordability test as crewUpgradCheck, made against the car-part cost, which is raised
	/// to 1 whenever the adjusted cost is 0.
	/// </summary>
	public bool carUpgradeCheck(int index){
		
		System.Numerics.BigInteger amount = carUpgradeExp(index);
		System.Numerics.BigInteger gold = GV.bigExp;
		System.Numerics.BigInteger temp = gold - amount;
		if(temp <0){
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Progress ratio level / limit for a gauge fill. Example: level 15 of limit 20 gives 0.75. A
	/// level above the limit gives more than 1, and an unknown index gives 0 / 0, which is NaN.
	/// </summary>
	public float crewUpgradGageCheck(int index){
		
		int limit = 0;
		int level = 0;
		bool irans =false;
		switch(index){
		case 0:
			limit = _crewItem.Chief_Up_Limint;
			level = myAccount.instance.account.mInfo.mCrewInfo.chiefLv;
			break;
		case 1:
			limit = _crewItem.Driver_Up_Limint;
			level = myAccount.instance.account.mInfo.mCrewInfo.driverLv;
			break;
		case 2:
			limit = _crewItem.Tire_Up_Limint;
			level = myAccount.instance.account.mInfo.mCrewInfo.tireLv;
			break;
		case 3:
			limit = _crewItem.Jack_Up_Limint;
			level = myAccount.instance.account.mInfo.mCrewInfo.jackLv;
			break;
		case 4:
			limit = _crewItem.Gas_Up_Limint;
			level = myAccount.instance.account.mInfo.mCrewInfo.gasLv;
			break;
		}
		
		float a = (float)level / (float)limit;
		
		return a;
	}
	
	/// <summary>
	/// Car-part version of the same ratio, using the carUpgradeExp index order; the same NaN and
	/// above-1 cases apply.
	/// </summary>
	public float carUpgradGageCheck(int index){
		
		int limit = 0;
		int level = 0;
		bool irans =false;
		switch(index){
		case 0:
			limit = _carItem.Engine_Up_Limit;
			level = myAccount.instance.account.mInfo.mCarInfo.engineLv;
			break;
		case 1:
			limit = _carItem.R_Intake_Up_Limit;
			level = myAccount.instance.account.mInfo.mCarInfo.R_IntakeLv;
			break;
		case 2:
			limit = _carItem.B_Intake_Up_Limit;
			level = myAccount.instance.account.mInfo.mCarInfo.B_IntakeLv;
			break;
		case 3:
			limit = _carItem.Body_Up_Limit;
			level = myAccount.instance.account.mInfo.mCarInfo.BodyLv;
			break;
		case 4:
			limit = _carItem.Roll_Up_Limit;
			level = myAccount.instance.account.mInfo.mCarInfo.RollLv;
			break;
		case 5:
			limit = _carItem.Roof_Up_Limit;
			level = myAccount.instance.account.mInfo.mCarInfo.RoofLv;
			break;
		case 6:
			limit = _carItem.Tire_Up_Limit;
			level = myAccount.instance.account.mInfo.mCarInfo.TireLv;
			break;
		case 7:
			limit = _carItem.Spoiler_Up_Limit;
			level = myAccount.instance.account.mInfo.mCarInfo.SpoilerLv;
			break;
		case 8:
			limit = _carItem.Boost_Up_Limit;
			level = myAccount.instance.account.mInfo.mCarInfo.BoostLv;
			break;
		case 9:
			limit = _carItem.Gear_Up_Limit;
			level = myAccount.instance.account.mInfo.mCarInfo.GearLv;
			break;
		}
		
		float a = (float)level / (float)limit;
		
		return a;
	}
	
}
