using System.Runtime.CompilerServices;
using UnityEngine;

public class GameElement: MonoBehaviour {

	//current type of game element
	public Game.elementType type;
	//reference for current transform and rigidbody
	private Transform thisTransform;
	private Rigidbody2D thisRigidBody;

	//delegate for function
	private delegate void Function(Collider2D collider);

	//reference for current trigger function
	private Function currentTriggerEnterFunction;

	///
	/// Public function
	///

	public Game.elementType GetElementType()
		{
		return type;
		}

	///
	/// Private function
	///
	
	void Awake()
		{
		thisTransform = GetComponent<Transform>();
		thisRigidBody = GetComponent<Rigidbody2D>();
		SetTriggerEnterFunction();
		}

	//set current trigger function for current game element type
	private void SetTriggerEnterFunction()
		{
		// Cells and cell centres react to the character's centre collider; every other type reacts
		// to its big collider.
		switch(type)
			{	
			case Game.elementType.cell:
				currentTriggerEnterFunction = CellTriggerEnterFunction;
				break;
			case Game.elementType.cellCenter:
				currentTriggerEnterFunction = CellTriggerEnterFunction;
				break;
			default:
				currentTriggerEnterFunction = TriggerEnterFunction;
				break;
			}
		}

	void OnTriggerEnter2D(Collider2D collider)
		{
		//check function for current game element 
		currentTriggerEnterFunction(collider);
		}

	private void CellTriggerEnterFunction(Collider2D collider) 
		{
		//self event for cell and cell center with int character
		if (collider.name.Contains("char_center")) 
			{
			EventCharacterEnterTrigger.Publish(collider.gameObject, gameObject);
			}
		}
	
	private void TriggerEnterFunction(Collider2D collider) 
		{
		//event for different objects and int character
		if (collider.name.Contains("char_big")) 
			{
			EventCharacterEnterTrigger.Publish(collider.gameObject, gameObject);
			}
		}
	}
