/*
 * Fills a type's static fields with delegates to methods of this assembly's manifest module, using
 * metadata tokens computed from a type row and each field's token.
 */
using System;
using System.Reflection;

namespace DelegateBinding
{
    /// <summary>
    /// 元数据委托绑定
    /// </summary>
    class MetadataBinder
    {
        #region 变量

        /// <summary>
        /// 模块
        /// </summary>
        internal static Module module;

        #endregion

        #region 构造方法

        /// <summary>
        /// 静态构造方法
        /// </summary>
        static MetadataBinder()
        {
            module = typeof(MetadataBinder).Assembly.ManifestModule;
        }

        #endregion

        #region 方法

        internal delegate void ObjectCallback(object o);

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="typemdt"> 类型 </param>
        internal static void BindDelegates(int typemdt)
        {
            // 0x02000000 is the TypeDef table prefix, so typemdt 5 gives token 0x02000005.
            var t = module.ResolveType(33554432 + typemdt);
            foreach(var f in t.GetFields())
            {
                // Adding 0x06000000 moves a field token into the MemberRef table with the same
                // row: 0x04000003 becomes 0x0A000003.
                var m = (MethodInfo)module.ResolveMethod(f.MetadataToken + 100663296);
                // The null target means the field is static and the delegate has no instance.
                f.SetValue(null, Delegate.CreateDelegate(t, m));
            }
        }

        #endregion
    }
}
