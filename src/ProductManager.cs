/*
 * Keeps the hammer, boom and life counts in static fields. They are loaded from PlayerPrefs when
 * the pm singleton is first read and written back on every set, so a caller's += saves the new
 * total at once.
 */
using UnityEngine;
using LormeNix;

public class ProductManager{

	public static ProductManager _pm;

	private static int _hammerCount;
	private static int _boomCount;
	private static int _lifeCount;

	private static string kHammer = "hammer";
	private static string kBoom = "boom";
	private static string kLife = "life";
	public int HammerCount{
		get{
			return _hammerCount;
		}
		set{
			_hammerCount = value;
			PlayerPrefs.SetInt(kHammer,_hammerCount);
		}
	}

	public int BoomCount{
		get{
			return _boomCount;
		}
		set{
			_boomCount = value;
			PlayerPrefs.SetInt(kBoom,_boomCount);
		}
	}

	public int LifeCount{
		get{
			return _lifeCount;
		}
		set{
			_lifeCount = value;
			PlayerPrefs.SetInt(kLife,_lifeCount);
		}
	}

	private void loadData(){
		// A missing key gives zero items.
		_hammerCount = PlayerPrefs.GetInt(kHammer,0);
		_boomCount = PlayerPrefs.GetInt(kBoom,0);
		_lifeCount = PlayerPrefs.GetInt(kLife,0);
	}

	public static ProductManager pm{
		get{
			if(_pm == null){
				_pm = new ProductManager();
				_pm.loadData();
			}
			return _pm;
		}
	}
}
