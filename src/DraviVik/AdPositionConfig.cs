/*
 * Serializable field containers for ad placement settings. AdPositionConfig holds a position's
 * switch, display style, load type, interval and its candidate AdKeyConfig entries. Each
 * AdKeyConfig names one network and key with a priority, weight and key style, and IsFaceBook and
 * IsAdmob compare ad_network with ADNetworkType values.
 */
using System;

namespace DraviVik
{
    [Serializable]
    public class AdPositionConfig
    {
        /// <summary>
        /// enable 启动位置
        /// </summary>
        public int enable;
        
        /// <summary>
        /// 插屏类型 1 弹出窗口 2 全屏 
        /// 和display_interval合并到ad_config_pb
        /// </summary>
        public int style;
        public int load_type;
        
        /// <summary>
        /// 插屏间隔展示秒数
        /// </summary>
        public int display_interval;
        public AdKeyConfig[] ads;
    }

    [Serializable]
    public class AdKeyConfig
    {
        public int ad_network;  // 广告网络
        public string key;           // 对应网络广告的唯一key
        public int priority;    //优先级
        public int weight;      //权重
        public int key_style;   // key的类型，1 搜索关键字，2 特殊搜索关键词

        public AdKeyConfig(int network, string key, int priority)
        {
            // weight and key_style are not set here and keep their default of 0.
            this.ad_network = network;
            this.key = key;
            this.priority = priority;
        }

        public bool IsFaceBook()
        {
            return ad_network == (int)ADNetworkType.AudienceNetwork;
        }

        public bool IsAdmob()
        {
            return ad_network == (int)ADNetworkType.Admob;
        }
    }
}
