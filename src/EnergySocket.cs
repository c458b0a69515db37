/// <summary>
/// Passes an on or off energy state to one connected device. Only the first non-null field, in the
/// order shown, receives it, so when several are set the later ones are left unchanged. With none
/// set, the call does nothing.
/// </summary>
public class EnergySocket {
	public PlasmaGun aPlasmaGun;
	public Trafo aTrafo;
	public GravityCore aGravityCore;
	public Door aDoor;
	public Scanner aScanner;
	public LaserBarrier aLaserBarrier;
	public Lamp aLamp;
	public WarpGate aWarpGate;
	public Discharger aDischarger;
	public Cable aCable;
	public Ventilator aVentilator;

	public void SetState(bool state) {
		if (aPlasmaGun != null) aPlasmaGun.aHasEnergy = state;
		else if (aTrafo != null) aTrafo.aHasEnergy = state;
		else if (aGravityCore != null) aGravityCore.aHasEnergy = state;
		else if (aDoor != null) aDoor.aHasEnergy = state;
		else if (aScanner != null) aScanner.aHasEnergy = state;
		else if (aLaserBarrier != null) aLaserBarrier.aHasEnergy = state;
		else if (aLamp != null) aLamp.aHasEnergy = state;
		else if (aWarpGate != null) aWarpGate.aHasEnergy = state;
		else if (aDischarger != null) aDischarger.aHasEnergy = state;
		else if (aCable != null) aCable.aHasEnergy = state;
		else if (aVentilator != null) aVentilator.aHasEnergy = state;
	}
}
