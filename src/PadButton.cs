using UnityEngine;

//Unityのキーエニュムデータの宣言//
public enum PadButton
{
	A=0,		//Aボタン
	B=1,		//Bボタン	
	X=2,		//Xボタン
	Y=3,		//Yボタン
	LB=4,		//左ショルダ
	RB=5,		//右ショルダ

	Back=6,		//バックボタン
	Start=7,	//スタートボタン

	LS=8,		//左スティック
	RS=9,		//右スティック

	LT=10,		//左トリガー
	RT=11,		//右トリガー

	UP=12,		//上
	RIGHT=13,	//右
	DOWN=14,	//下
	LEFT = 15,	//左

	/// <summary>
	/// Equals the button count because the values run 0 to 15 without gaps.
	/// </summary>
	MAX = 16
};
