// Stands in for the VK token plug-in (com.egames.vk): a token arrives only if account.json holds "vk_token".
using System;

namespace com.egames.vk
{
    public static class VKontakte
    {
        public static void SetResponseToken(Action<string> callback)
        {
            if (StandInAccount.Data.ContainsKey("vk_token")) callback?.Invoke(StandInAccount.Data["vk_token"].ToString());
        }
    }
}
