/*
 * Callback signatures for animation completion, clicks, camera positioning, player and item
 * updates, social picture loading, and download results.
 */
using UnityEngine;

public delegate void AnimationCompleteHandler();

public delegate void CameraAtPos(GameObject go, bool needShowMenu, bool pMoving);

public delegate void ClickHandler();

public delegate void PlayerHandler();

public delegate void PlayerItemsHandler();

public delegate void SocialPicLoaded();

public delegate void downLoadDoneHandler(string pResult);
