/*
 * Tab control for the menu: each Show method hides all three boxes and the map camera, activates
 * the chosen box and moves its header to the front. Start opens the stats tab.
 */
using UnityEngine;

namespace TaltaTro
{
	public class MenuWindowControl : MonoBehaviour
	{

		public GameObject HeaderStats;
		public GameObject HeaderMap;
		public GameObject HeaderUpgrades;

		public GameObject StatsBox;
		public GameObject MapBox;
		public GameObject UpgradesBox;

		public Camera MapCam;

		// Use this for initialization
		void Start()
		{
			ShowStats();
		}



		public void HideAll()
		{
			StatsBox.SetActive(false);
			MapBox.SetActive(false);
			UpgradesBox.SetActive(false);
			// The map camera is turned off with the boxes, so it renders only while the map tab is
			// open.
			MapCam.gameObject.SetActive(false);
		}

		public void ShowStats()
		{
			HideAll();
			StatsBox.SetActive(true);
			// Among UI siblings the last one draws on top, so the chosen header is drawn over the
			// others. Of the two headers then moved first, the one moved last ends up at the very
			// back.
			HeaderStats.transform.SetAsLastSibling();
			HeaderMap.transform.SetAsFirstSibling();
			HeaderUpgrades.transform.SetAsFirstSibling();
		}

		public void ShowMap()
		{
			HideAll();
			MapBox.SetActive(true);
			MapCam.gameObject.SetActive(true);
			HeaderMap.transform.SetAsLastSibling();
			HeaderStats.transform.SetAsFirstSibling();
			HeaderUpgrades.transform.SetAsFirstSibling();
		}

		public void ShowUpgrades()
		{
			HideAll();
			UpgradesBox.SetActive(true);
			HeaderUpgrades.transform.SetAsLastSibling();
			HeaderStats.transform.SetAsFirstSibling();
			HeaderMap.transform.SetAsFirstSibling();
		}
	}

}
