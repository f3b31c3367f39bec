/*
 * Caches the login user from DataManager in Awake; UpdateDto re-reads tUser after loginDto has
 * been replaced.
 */
using NorveRio;
using UnityEngine;

public class MypageTopModel : MonoBehaviour
{
	public TUser tUser;
	
	public MypageTopModel ()
	{
	}

	void Awake ()
	{
		tUser = DataManager.Instance.loginDto.tUser;
	}

	// Update is called once per frame
	void Update ()
	{
	}
	
	public void UpdateDto ()
	{
		tUser = DataManager.Instance.loginDto.tUser;
	}
}
