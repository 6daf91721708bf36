/*
 * Seeds ROLE with an Admin role whose RULES hold a fixed list of GUIDs, then gives that role to
 * every user already in USERS. It needs ROLE and USER_ROLE from upgrade 5 and can run only once,
 * because a second run hits the ROLE primary key and the unique NAME rule.
 */
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;

namespace CalteNix.MainUpgrades
{
    [UpgradeClass(Enabled=true, UpgradeNumber=10)]
    public class Upgrade00010:MainUpgradeBase
    {
        public override void Execute(ISession session)
        {
            // The role takes the fixed ID 0 rather than a value from ROLE_ID_SEQ, which is left
            // unchanged here. RULES is passed as one string parameter made of 58 braced GUIDs,
            // each followed by a semicolon, the last one included.
            session.CreateSQLQuery(@"INSERT INTO ROLE( ID, NAME, RULES) VALUES (  0, 'Admin', :rules);")
                .SetString("rules", "{fad30266-241a-4a2c-a3d9-eaf6d999f089};{670de5aa-6713-40e9-8a67-67d96ada07db};{4cf9c888-b6a9-499f-a408-494326ba8a2b};" +
                                    "{f4cee85b-9113-474b-a771-222d8559eec0};{68c46109-2f4e-485b-a6e0-803b0f4ec87e};{8a235ab5-b626-4b35-92bb-8f6aec4c8bad};" +
                                    "{d61d12b8-ada8-416a-97ef-ab95207e8e35};{b261af64-8b47-4289-991b-3d2eb3e28bff};{4b29834c-10fa-4cfd-9cab-a0295130ade4};" +
                                    "{f0fb8478-f98a-4ab2-8502-df084f19f86f};{4900e977-e284-4eee-afbb-322b29c4e748};{3fd07422-4838-4f0e-a029-c463a666aaf8};" +
                                    "{66c56d92-4f8e-425b-b943-bb053cb90bd6};{789022a6-5b95-4986-a0b8-0cbc3bdc498a};{88b48733-a8cb-456e-984e-09f1ba6cc9b4};" +
                                    "{5202b6e9-56db-4774-9381-afdc75c921f3};{ba0b525e-3a6c-4a92-8d91-f35a103001d1};{7a7e576b-8ac7-4981-8a0e-55e2cba4bf16};" +
                                    "{29bf6152-74f3-45ad-aa64-d50154a34880};{5a04049e-db5c-4cb5-a67d-c3632a61cd8d};{99ac0141-f7d2-41ef-9835-94e3d11e4e61};" +
                                    "{e3cf56a1-0924-4161-b9c6-19acfbe6da63};{df4912d6-77a3-4833-b228-37f9dd2a1133};{bec853d8-93d0-40ab-94d4-c37975185613};" +
                                    "{055de311-539b-4c41-bffe-4d1d6c76ecda};{858e3d61-d7af-49b6-b6e1-3442f18c8d7b};{6c3ed648-8228-4963-ae22-eaa5274fdab0};" +
                                    "{dcc51cbc-e563-451b-ba7d-13d8b77be9f4};{91539ee3-8fcd-467d-af3f-6e0623b45839};{a02c4cba-0b58-470c-ba1d-5ac305d9b131};" +
                                    "{1ca5286f-4313-4f82-bded-46948910af44};{6cd5a8b4-2546-4093-8cb0-05e6cc6497ec};{e50046fb-b074-449b-bc23-7a57f7e2f718};" +
                                    "{fd87ff78-c928-429e-8eb0-458e9cf03a07};{428dcaf8-db8c-43d8-890a-b32f506c5e32};{daa5c922-670e-4543-90d2-704061c0a6d4};" +
                                    "{042411be-9cf0-4007-925a-1b09c75237b3};{8ba2d657-26ae-4679-8d35-9fc19f31c172};{28f5c687-ca84-46e7-87e5-6e0e192f7e9b};" +
                                    "{f97fc657-7e8d-444d-8994-01322d6dcc58};{1edc466e-cc4e-4a80-b332-3a6a4ac7db17};{fc7bda9c-7da8-4d3b-82e4-bdd1e70682bc};" +
                                    "{909db5a5-6c3e-485e-b69b-c83e16915597};{d148314b-a086-4a1e-8b9d-62ea4a132412};{1010b4fb-3dd5-4f9d-a477-42b3c4664c73};" +
                                    "{51d6c336-0a9b-4509-a27e-4a159b59383f};{ac13d9b6-7b8a-4a94-8307-693e99ee1661};{75330e0c-7049-4e04-845e-7d7da3374c52};" +
                                    "{1a433e55-5dff-420f-94fc-c6d98a91a0a0};{1be7fd87-5af4-4355-97e4-1ae809f62aa3};{8fc7bb27-bd69-40e6-9681-9922e4f3452d};" +
                                    "{6e072e88-6b7e-4c20-b6f0-c134beac5b92};{df90d809-23bc-4dbd-9aad-d828e182c686};{9bdac8ff-ccb9-4f9b-af27-e749adbe970d};" +
                                    "{16185db0-c169-4a68-8042-40ba324f3647};{8b5475f5-20a1-451d-97e1-f92726013f6a};{59cf91a3-1bf4-46d7-ba42-cfc46970d534};" +
                                    "{85897539-a8a1-4588-9f04-254f981a39d8};")
                .UniqueResult();
            // Runs after the role insert because FK_USER_ROLE1 requires role 0 to exist. With no
            // column list, the select must yield USER_ID then ROLE_ID in table order. Each
            // existing user gets exactly one row (ID, 0); with no users nothing is inserted, and
            // users added later are not covered by this statement.
            session.CreateSQLQuery(@"INSERT into USER_ROLE Select ID , 0 from USERS;").UniqueResult();
        }
    }
}
