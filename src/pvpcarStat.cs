/// <summary>
/// Fields only, with no logic and no [Serializable] attribute: scalar gear, RPM, range and timing
/// values plus six float arrays whose lengths nothing here sets.
/// </summary>
public class pvpcarStat
{
	public int gearMax;
	public float rpmMax;
	public float rpm_decrease;
	public float earlyRange;
	public float perfectRange;

	public float[] R_Speed;
	public float[] R_SpeedAdd;
	public float[] rpm_add_gear;
	public float[] rpm_perfect;
	public float[] R1_gearTime;
	public float[] R2_gearTime;

	public float R_tireTime;
	public float R_boostTime;
	public float R_boostPower;

	public float pitTotalTime;
	public float BoostEvtTime;
}
