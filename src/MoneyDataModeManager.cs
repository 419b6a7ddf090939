/*
 * Holds the coin, diamond, character-piece and three pet-piece amounts as floats in one lazily
 * created shared instance. Each property setter ignores a value equal to the current one.
 * Otherwise it fills a ValueUpdateEventArgs with the property's name as key, the old value and the
 * new value, stores the new value, and passes the args to DispatchValueUpdateEvent from BaseModel.
 * Listeners can tell the amounts apart only by that key string.
 */
using UnityEngine;

public class MoneyDataModeManager : BaseModel {

    private static MoneyDataModeManager mInstance;

    /// <summary>
    /// These are the starting amounts before any setter runs.
    /// </summary>
    private float coinValue = 999999;
    private float diamondValue = 99999;
    private float characterPieceValue = 9999;
	private float petPieceValue_0 = 9999;
	private float petPieceValue_1 = 9999;
	private float petPieceValue_2 = 9999;

	public MoneyDataModeManager()
	{
	}

	public static bool hasInstance
	{
		get {
			return mInstance != null;
		}
	}
	/// <summary>
	/// Creates the instance on the first call and returns that same one afterwards. hasInstance
	/// lets callers check for it without creating it.
	/// </summary>
	public static MoneyDataModeManager GetInstance()
	{
		if (!hasInstance)
		{
			mInstance = new MoneyDataModeManager();
		}
		return mInstance;
	}

    public float CoinValue
    {
        get { return coinValue; }
        set {
            // The float comparison is exact, so only an identical value skips the event.
            if (coinValue == value) { return;}
            ValueUpdateEventArgs args = new ValueUpdateEventArgs();
            args.key = "CoinValue";
            args.oldValue = coinValue;
            args.newValue = value;
            // The field is written before the dispatch, so a listener that reads CoinValue sees
            // the new amount, matching args.newValue. Every other setter keeps this same order.
            coinValue = value;
            DispatchValueUpdateEvent(args);
        }
    }
    public float DiamondValue
    {
        get { return diamondValue; }
        set
        {
            if (diamondValue == value) { return; }
            ValueUpdateEventArgs args = new ValueUpdateEventArgs();
            args.key = "DiamondValue";
            args.oldValue = diamondValue;
            args.newValue = value;
            diamondValue = value;
            DispatchValueUpdateEvent(args);
        }
    }
    public float CharacterPieceValue
    {
        get { return characterPieceValue; }
        set
        {
            if (characterPieceValue == value) { return; }
            ValueUpdateEventArgs args = new ValueUpdateEventArgs();
            args.key = "CharacterPieceValue";
            args.oldValue = characterPieceValue;
            args.newValue = value;
            characterPieceValue = value;
            DispatchValueUpdateEvent(args);
        }
    }
    public float PetPieceValue_0
    {
        get { return petPieceValue_0; }
        set
        {
            if (petPieceValue_0 == value) { return; }
            ValueUpdateEventArgs args = new ValueUpdateEventArgs();
            args.key = "PetPieceValue_0";
            args.oldValue = petPieceValue_0;
            args.newValue = value;
            petPieceValue_0 = value;
            DispatchValueUpdateEvent(args);
        }
    }
	public float PetPieceValue_1
	{
		get { return petPieceValue_1; }
		set
		{
			if (petPieceValue_1 == value) { return; }
			ValueUpdateEventArgs args = new ValueUpdateEventArgs();
			args.key = "PetPieceValue_1";
			args.oldValue = petPieceValue_1;
			args.newValue = value;
			petPieceValue_1 = value;
			DispatchValueUpdateEvent(args);
		}
	}
	public float PetPieceValue_2
	{
		get { return petPieceValue_2; }
		set
		{
			if (petPieceValue_2 == value) { return; }
			ValueUpdateEventArgs args = new ValueUpdateEventArgs();
			args.key = "PetPieceValue_2";
			args.oldValue = petPieceValue_2;
			args.newValue = value;
			petPieceValue_2 = value;
			DispatchValueUpdateEvent(args);
		}
	}
}
