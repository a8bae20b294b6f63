namespace Ralvelia
{
	// Kind of object a body's PhysicsUserData.obj_type holds.
	public enum PhysObjType
	{
		PROP,
		ITEM,
		CAT,
		ROBOT
	}
}
