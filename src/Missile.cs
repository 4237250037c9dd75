/*
 * Spawns a sprite at the gun's position, then moves and animates it each frame. The constructor
 * copies position, rotation and direction from Main, picks name, speed, size and frame count by
 * type, builds a quad through Main.CreateTile and loads that many textures from Resources.
 * MissileUpdate then runs MissileCheckCollision, which advances the sprite along a straight line
 * and mirrors it off two horizontal limits, and MissileAnim, which cycles the frames. Both advance
 * by Main.Timer. Clearing MissileOn makes the next update destroy the object.
 */
using UnityEngine;
using System;

public class Missile
{
	// Missile Variables
	public bool 		MissileScore = false;
	public int			MissileScoreCount = 0;
	
	public bool 		MissileOn;
	public GameObject 	MissileGO;
	/// <summary>
	/// Origin of the current straight run; MissileCheckCollision computes MissilePos from it and
	/// resets it at each bounce.
	/// </summary>
	public Vector3		MissileStartPos;
	/// <summary>
	/// Horizontal bounce limits. The constructor does not set them, so they start at 0.
	/// </summary>
	public float		MissileMaxPosX;  
	public float		MissileMinPosX;	
	public Vector3 		MissilePos;
	public Quaternion	MissileRot;
	public string 		MissileName;
	public int		  	MissileType;
	public Texture 		MissileTex;
	public Texture[]	MissileTexAnim;
	public float		MissileAnimProgress;
	public float		MissileAnimSpeed;
	public int		  	MissileAnimFrame;
	public float 		MissileW;
	public float		MissileH;
	public float 		MissileScale = 1.5f;							// Scale Mesh
	public float		MissileSpeed;
	/// <summary>
	/// Distance travelled since MissileStartPos; it is reset to 0 on every bounce.
	/// </summary>
	public float		MissileMoveProgress = 0.0f;			// MCountter for Action 
	public Vector3		MissileDir;								// set Direction
	public float		MissileAngle;
	// Constructors =============================================
	public Missile(int MissileType)
	{
		MissileOn = true;
		MissileStartPos = Main.GunPos;
		MissileStartPos.z = 0.0f;
		MissilePos = new Vector3(Main.GunPos.x, Main.GunPos.y, 0.0f);
		MissileRot = Main.GunRot;
		MissileDir = Main.GunDir;
		
		// Types 0 to 7 move (speed 10 or 5) and types 20 to 31 have speed 0. Any other value
		// leaves MissileName unset and the frame count at 0.
		switch (MissileType)
		{
			case 0:
				this.MissileType = 0;
				MissileName = "dynamite"; 
				MissileSpeed = 10.0f;
				MissileW = MissileScale;
				MissileH = MissileScale;
				MissileAnimFrame = 8;
			break;
			case 1:
				this.MissileType = 1;
				MissileName = "petard"; 
				MissileSpeed = 10.0f;
				MissileW = MissileScale;
				MissileH = MissileScale;
				MissileAnimFrame = 8;
			break;
			case 2:
				this.MissileType = 2;
				MissileName = "dynamitebundle"; 
				MissileSpeed = 10.0f;
				MissileW = MissileScale;
				MissileH = MissileScale;
				MissileAnimFrame = 8;
			break;
			case 3:
				this.MissileType = 3;
				MissileName = "molotov";
				MissileSpeed = 10.0f;
				MissileW = MissileScale;
				MissileH = MissileScale;
				MissileAnimFrame = 8;
			break;
			case 4:
				this.MissileType = 4;
				MissileName = "bomb";
				MissileSpeed = 10.0f;
				MissileW = MissileScale;
				MissileH = MissileScale;
				MissileAnimFrame = 8;
			break;
			case 5:
				this.MissileType = 5;
				MissileName = "bowling";
				MissileSpeed = 5.0f;
				MissileW = MissileScale;
				MissileH = MissileScale;
				MissileAnimFrame = 8;
			break;
			case 6:
				this.MissileType = 6;
				MissileName = "BarrelChemicals";
				MissileSpeed = 5.0f;
				MissileW = MissileScale;
				MissileH = MissileScale;
				MissileAnimFrame = 8;
			break;
			case 7:
				this.MissileType = 7;
				MissileName = "BarrelDynamite";
				MissileSpeed = 5.0f;
				MissileW = MissileScale;
				MissileH = MissileScale;
				MissileAnimFrame = 8;
			break;
			
			//serv
			case 20:
				this.MissileType = 20;
				MissileName = "Explosion";
				MissileSpeed = 0f;
				MissileW = 2f;
				MissileH = 2f;
				MissileAnimFrame = 8;
			break;
			case 21:
				this.MissileType = 21;
				MissileName = "Explosion1";
				MissileSpeed = 0f;
				MissileW = 2f;
				MissileH = 2f;
				MissileAnimFrame = 8;
			break;
			case 22:
				this.MissileType = 22;
				MissileName = "Explosion2";
				MissileSpeed = 0f;
				MissileW = 2f;
				MissileH = 2f;
				MissileAnimFrame = 38;
			break;
			case 23:
				this.MissileType = 23;
				MissileName = "Explosion3";
				MissileSpeed = 0f;
				MissileW = 2f;
				MissileH = 2f;
				MissileAnimFrame = 5;
			break;
			case 30:
				this.MissileType = 30;
				MissileName = "Boiler";
				MissileSpeed = 0f;
				MissileW = 2.9f;
				MissileH = 2.9f;
				MissileAnimFrame = 11;
			break;
			case 31:
				this.MissileType = 31;
				MissileName = "Stim";
				MissileSpeed = 0f;
				MissileW = 2.9f;
				MissileH = 2.9f;
				MissileAnimFrame = 11;
			break;
		}
		// Create 3D Obj.
		MissileGO = Main.CreateTile("Missile" ,MissileW, MissileH, -0.5f);
		// set Texture
		MissileTex = (Texture)Resources.Load(MissileName + "/" + MissileName+ "_" + 0);
		// Animation Segment
		MissileTexAnim = new Texture[MissileAnimFrame];
		MissileAnimSpeed = 10.0f;
		// Frames load from Resources at name/name_i, e.g. dynamite/dynamite_0 to
		// dynamite/dynamite_7 for type 0. Frame 0 is the same path that was loaded into
		// MissileTex.
		for(int i = 0; i < MissileAnimFrame; i++)
		{
			MissileTexAnim[i] = (Texture)Resources.Load(MissileName + "/" + MissileName+ "_" + i );
		}
		MissileGO.renderer.material = new Material(Shader.Find("Unlit/AlphaSelfIllum"));
		MissileGO.renderer.material.mainTexture = MissileTex;
		// -Vector3.left is (1,0,0), so this is the angle between the direction and the +x axis.
		MissileAngle = Vector3.Angle(MissileDir, -Vector3.left);
		// set Initial
		MissileGO.transform.position = MissilePos;
		MissileGO.transform.rotation = MissileRot;
	}	
	// Update function ===========================================
	public void MissileUpdate()
	{
		// Once MissileOn is cleared the GameObject is destroyed, and neither movement nor
		// animation runs.
		if(!MissileOn)
		{
			UnityEngine.Object.Destroy(MissileGO);
			return;
		}
		MissileGO.active = true;
		
	
		MissileCheckCollision();
		MissileAnim();
	}
	public void MissileCheckCollision()
	{
	
	// Crossing the left limit restarts the run from the current transform position with x clamped
	// to the limit, and mirrors only the x direction; y and speed are kept.
	if(MissileMinPosX >= MissilePos.x)
	{	
			MissileStartPos = MissileGO.transform.position;
			MissileStartPos.x = MissileMinPosX; 
			MissileMoveProgress = 0.0f;
			MissileDir = new Vector3(-MissileDir.x, MissileDir.y, 0.0f);
			// This angle is measured against -y and applied about -z, unlike the right-limit case
			// below.
			MissileAngle = Vector3.Angle(MissileDir, -Vector3.up);
			MissileRot = Quaternion.AngleAxis(MissileAngle,-Vector3.forward);
			
	}
	if(MissileMaxPosX <= MissilePos.x)
	{	
			MissileStartPos = MissileGO.transform.position;
			MissileStartPos.x = MissileMaxPosX; 
			MissileMoveProgress = 0.0f;
			MissileDir = new Vector3(-MissileDir.x, MissileDir.y, 0.0f);
			MissileAngle = Vector3.Angle(MissileDir, -Vector3.left) + 90.0f;
			MissileRot = Quaternion.AngleAxis(MissileAngle,Vector3.forward);
			
	}
	
		// With speed 10 and Main.Timer 0.02, progress grows by 0.2 per call.
		MissileMoveProgress += (Main.Timer * MissileSpeed);   // Определяем время жизни ракеты 
		// Движение  
		MissilePos = MissileStartPos + (-MissileDir * MissileMoveProgress);  
		MissilePos.z = -1.0f;
		
		MissileGO.transform.position = MissilePos;
		MissileGO.transform.rotation = MissileRot;
	}
	// Missile Animation Function --------------------------------------------
	public void MissileAnim()
	{	
		// Wraps once progress passes the last frame index; with 8 frames, 7.3 resets to 0.
		if(MissileAnimProgress > (MissileAnimFrame - 1))  
		{		
			MissileAnimProgress = 0.0f;
		} 

		// The frame index is the rounded progress, so with 8 frames 6.4 shows frame 6 and 6.6
		// shows frame 7. Progress advances only after drawing, so the wrap check above keeps the
		// index inside the array.
		MissileGO.renderer.material.mainTexture = MissileTexAnim[(int)Mathf.Round(MissileAnimProgress)]; 
		MissileAnimProgress += (Main.Timer * MissileAnimSpeed); 
	}
}
