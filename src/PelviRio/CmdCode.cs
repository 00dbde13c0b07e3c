/*
 * Defines server result codes, the two formats a command can be sent in, and the outcome of a
 * request.
 */
using UnityEngine;
using SimpleJson;


namespace PelviRio {
	public enum ErrorCode
	{
		/// <summary>
		/// Plain success and failure use 200 and 500, then registration codes are 100x, login codes
		/// 101x and token codes 200x.
		/// </summary>
		OK			= 200,	// 请求成功
        FAIL			= 500,	// 请求失败
		
        REGIST_ACCOUNTPWD_INVILD    = 1001, // 账户或密码含特殊字符
        REGIST_ACCOUNT_EXIS         = 1002, // 账户已存在
        REGIST_CREATEACCOUNT_FAIL   = 1003, // 创建账户失败
				
        LOGIN_ACCOUNTPWD_INVILD     = 1011, // 账户或密码含特殊字符
        LOGIN_NO_ACCOUNT            = 1012, // 没有该账户
        LOGIN_PSW_ERROR             = 1013, // 密码错误
        LOGIN_MUTI_ACCOUNT          = 1014, // 绑定多个账户

        FA_TOKEN_ILLEGAL            = 2001, // token不合法
        FA_TOKEN_EXPIRE             = 2002, // token已过期
	}
	
	public enum CmdSendType
	{
		Proto,
        Json
	}
	
	public enum CmdCode
	{
		/// <summary>
		/// None is 0, so a freshly created CmdCode reads as no outcome yet.
		/// </summary>
		None = 0,
		TimeOut = 1,
		RequestError = 2,
		RespondSuccess = 3,
		RespondError = 4,
	}
}
