/*
 * Builds the seed-menu layout for a given number of items: slot positions, background scale, nav
 * bar position and task label position. As a side effect it switches the shared `ArrowController`
 * to a matching set of arrows. Each call returns a new object built from fixed values.
 */
using UnityEngine;

public class SeedItemsPos{
	/// <summary>
	/// Each value equals the number of item slots its layout provides.
	/// </summary>
	public enum ITEMS_TEMPLATE{
		ONE = 1, 
		TWO = 2, 
		THREE = 3, 
		FIVE = 5,
		SEVEN = 7,
		NINE = 9	
	}
	
	public Vector3[] itemPositions;
	public Vector3 backScale;
	public Vector3 navBarPosition;
	public Vector3 taskLabelPosition;
	
	/// <summary>
	/// Must be assigned before `GetData` runs, because every branch calls `SetTemplate` on it.
	/// </summary>
	public static ArrowController arrowController; 
	
	
	/// <summary>
	/// The array is stored as given, so a caller changing it later changes this layout.
	/// </summary>
	public SeedItemsPos(Vector3[] n_itemPositions, 
				 Vector3 n_backScale, 
				 Vector3 n_navBarPosition, 
				 Vector3 n_taskLabelPosition){
			
		itemPositions = n_itemPositions;
		backScale = n_backScale;
		navBarPosition = n_navBarPosition;		
		taskLabelPosition = n_taskLabelPosition;		
			
	}
	
	/// <summary>
	/// `ONE` and `TWO` show the single middle arrow; every other template shows all three. For
	/// example, `GetData(FIVE)` switches to three arrows and returns five positions with a
	/// background scale of (0.64, 0.69, 1).
	/// </summary>
	public static SeedItemsPos GetData(ITEMS_TEMPLATE template){
				
		switch(template){
		case ITEMS_TEMPLATE.ONE:
			arrowController.SetTemplate(ArrowController.ArrowTemplate.ONE_ARR);
			// The nav bar stays at zero in every case but the default, and the task label always
			// has y -900 and z -32.5, with only x varying.
			return new SeedItemsPos(new Vector3[]{new Vector3(-151.6457f, 185.0117f, 0)},
									new Vector3(0.333289f, 0.3491241f, 1f),
									Vector3.zero,
									new Vector3(307.5f, -900f, -32.5f));
		case ITEMS_TEMPLATE.TWO:
			arrowController.SetTemplate(ArrowController.ArrowTemplate.ONE_ARR);
			return new SeedItemsPos(new Vector3[]{new Vector3(-174.6691f, 291.4102f, 0),
									new Vector3(-113.0676f, 93.74609f, 0)},
									new Vector3(0.3611701f, 0.4509399f, 1f),
									Vector3.zero,
									new Vector3(307.5f, -900f, -32.5f));

		case ITEMS_TEMPLATE.THREE:
			arrowController.SetTemplate(ArrowController.ArrowTemplate.THREE_ARR);
			return new SeedItemsPos(new Vector3[]{new Vector3(-190.2902f, 374.5703f, 0),
									new Vector3(-207.9269f, 181.2539f, 0),
						 			new Vector3(-86.07538f, 20.24219f, 0)},
									new Vector3(0.4654552f, 0.6329001f, 1f),
									Vector3.zero,
									new Vector3(267f, -900f, -32.5f));

		case ITEMS_TEMPLATE.FIVE:
			arrowController.SetTemplate(ArrowController.ArrowTemplate.THREE_ARR);
			return new SeedItemsPos(new Vector3[]{new Vector3(-154.4855f, 301.9609f, 0),
									new Vector3(-99.591f, 111.7031f, 0),
									new Vector3(-335.9074f, 379.2617f, 0),
									new Vector3(-323.9543f, 149.3164f, 0),
									new Vector3(-215.798f, -50.5f, 0)},
									new Vector3(0.64f, 0.69f, 1),
									Vector3.zero,
									new Vector3(285f, -900f, -32.5f));

		case ITEMS_TEMPLATE.NINE:
			arrowController.SetTemplate(ArrowController.ArrowTemplate.THREE_ARR);
			return new SeedItemsPos(new Vector3[]{new Vector3(-192.9933f, 488.5508f, 0),
								   new Vector3(-196.3527f, 292.7578f, 0),
								   new Vector3(-127.6183f, 101.3164f, 0),
								   new Vector3(-25.00116f, -59.50391f, 0),
								   new Vector3(-379.966f, 517.6602f, 0),
								   new Vector3(-400.6379f, 318.5586f, 0),
								   new Vector3(-372.3957f, 132.0195f, 0),
								   new Vector3(-293.5402f, -50.32031f, 0),
								   new Vector3(-162.6574f, -208.4141f, 0)},
								   new Vector3(0.7421749f, 0.9818307f, 1),
								   Vector3.zero,
								   new Vector3(340f, -900f, -32.5f));
		// `SEVEN` has no case of its own and lands here along with any unlisted value. This branch
		// supplies seven positions, a non-zero nav bar position and a z scale other than 1.
		default:
			arrowController.SetTemplate(ArrowController.ArrowTemplate.THREE_ARR);
			return new SeedItemsPos(new Vector3[]{new Vector3(-159.0012f, 388.2617f, 0),
									new Vector3(-155.5598f, 189.0742f, 0),
						 			new Vector3(-52.82928f, 16.33203f, 0),
									new Vector3(-340.5637f, 442.9922f, 0),
									new Vector3(-358.8254f, 247.0781f, 0),
									new Vector3(-312.3683f, 49.03516f, 0),
									new Vector3(-189.0558f, -113.9219f, 0)},
									new Vector3(0.6724817f, 0.7845388f, 0.5778532f),
									new Vector3(131.082f, -273.6914f, 0),
									new Vector3(296f, -900f, -32.5f));
		}

		
	}

}
