create sequence if not exists sys_params_seq start 1000;
