/*
 * Base class for the states that SceneState drives. SceneState calls Enter with the previous state
 * name, Exec once per frame while the state is active, and Exit with the next name, which is empty
 * when leaving the scene or finishing. The empty Unity callbacks mean this class does no per-frame
 * work of its own.
 */
using System;
using UnityEngine;

public abstract class StateBase : MonoBehaviour {
	
	protected Action SubState_;
	
	/*!****************************************************************
	* @abstract
	* @brief	ステート開始(toState)
	******************************************************************/
	public abstract void Enter(string before);
	
	/*!****************************************************************
	* @abstract
	* @brief	ステート実行(update)
	******************************************************************/
	public abstract void Exec();
	
	/*!****************************************************************
	* @abstract
	* @brief	ステート終了(fromState)
	******************************************************************/
	public abstract void Exit(string next);
	
	/// <summary>
	/// 開始時処理
	/// </summary>
	void Awake() {
	}
	
	// Use this for initialization
	void Start() {
	}
	
	// Update is called once per frame
	void Update() {
	}
	
	
}
