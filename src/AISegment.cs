/*
 * Lists every step an enemy's behaviour can take, from attacks and moves to being hit, dying and
 * appearing.
 */
using UnityEngine;

public enum AISEGMENT {

	LONG_ATTACK,			// 원거리 공격
	SHORT_ATTACK,			// 근거리 공격
	MOVE_PLAYER,			// 플레이어쪽으로 이동
	MOVE_RUNAWAY,			// 뒤로 물러나기
	MOVE_LSIDE,				// 좌측으로 이동
	MOVE_RSIDE,				// 우측으로 이동
	MOVE_BACK,				// 원래 자리로 이동
	MOVE_RUSH,				// 빠르게 전진
	IDLE,					// 멍하니서있기
	CALL_FRIENDS,			// 부하몬스터 소환

	TELEPORT,				// 현재 위치 무시하고 새로운곳으로 이동
	KNOCKBACK,				// 넉백당하기
	STUN,					// 넉백당해서 뒤로 밀려남
	HIT,					// 맞아서 뒤로 밀려나기

	DIE,					// 죽음
	APPEAR					// 등장 영상

}
